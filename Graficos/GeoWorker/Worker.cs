using Solribex.Apresentacao.Graficos.GeoWorker.Types;
using Solribex.Apresentacao.Graficos.GeoWorker.WorkerSettings;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Apresentacao.Graficos.GeoWorker
{
    /// <summary>
    /// What the work management map shows and how. Each change is raised under the name of the
    /// control's property, which is what the control redraws on; the lists raise their own name when
    /// an item is added or removed. Sizes of machines are in metres, of the section bar in pixels;
    /// the flags start off, as the control's do.
    /// </summary>
    public class Worker : Observable
    {
        public CameraView CameraView { get; set => Set(ref field, value); }

        /// <summary>The implement's colour while none of its sections is on.</summary>
        public Color DeviceWorkingApplyingDefaultColor { get; set => Set(ref field, value); } = new(60, 60, 60);

        /// <summary>The implement's colour while it works (a section is on).</summary>
        public Color DeviceWorkingApplyingDefaultWorkColor { get; set => Set(ref field, value); } = new(255, 140, 0);

        public Color SectionDefaultActiveColor { get; set => Set(ref field, value); } = new(0, 190, 255);

        public Color SectionDefaultInactiveColor { get; set => Set(ref field, value); } = new(150, 150, 150);

        /// <summary>The colour of the area the sections have worked.</summary>
        public Color SectionDefaultWorkColor { get; set => Set(ref field, value); } = new(150, 100, 50);

        /// <summary>The implement's depth, front to back.</summary>
        public double DeviceWorkingApplyingDefaultHeight { get; set => Set(ref field, value); } = 1.5;

        /// <summary>The implement's width, across.</summary>
        public double DeviceWorkingApplyingDefaultWidtht { get; set => Set(ref field, value); } = 12;

        public int DeviceWorkingApplyingDefaultSections { get; set => Set(ref field, value); } = 4;

        /// <summary>The machine's length.</summary>
        public double DeviceWorkingDefaultHeight { get; set => Set(ref field, value); } = 5;

        public double DeviceWorkingDefaultWidth { get; set => Set(ref field, value); } = 3;

        /// <summary>The step of the perspective, in degrees, as the view options show it.</summary>
        public double PerspectiveIncrement { get; set => Set(ref field, value); } = 5;

        /// <summary>The tilt of the camera in the perspective view, in degrees, between its min and max.</summary>
        public double PerspectiveValue { get; set => Set(ref field, value); }

        public double PerspectiveValueMax { get; set => Set(ref field, value); } = 60;

        public double PerspectiveValueMin { get; set => Set(ref field, value); }

        /// <summary>Each shape's outline is drawn from at most this many of its corners, those nearest the view's centre.</summary>
        public int PointsToRecoverVisibleEdges { get; set => Set(ref field, value); } = 1000;

        /// <summary>The height of a box of the section bar.</summary>
        public double SectionDefaultHeight { get; set => Set(ref field, value); } = 14;

        /// <summary>The section bar's distance from the top.</summary>
        public double SectionDefaultVerticalOffset { get; set => Set(ref field, value); } = 8;

        /// <summary>The width of a box of the section bar.</summary>
        public double SectionDefaultWidth { get; set => Set(ref field, value); } = 24;

        /// <summary>The world area, in metres, that the view shows at zoom 1.</summary>
        public double ViewHeight { get; set => Set(ref field, value); } = 100;

        public double ViewWidth { get; set => Set(ref field, value); } = 100;

        /// <summary>Magnifies the view area, between ZoomOutMax and ZoomInMax.</summary>
        public double Zoom { get; set => Set(ref field, value); } = 1;

        public double ZoomInMax { get; set => Set(ref field, value); } = 10;

        public double ZoomOutMax { get; set => Set(ref field, value); } = 0.1;

        public bool DrawShapeEdges { get; set => Set(ref field, value); }

        public bool DrawSquareGrid { get; set => Set(ref field, value); }

        /// <summary>Shows, above the map, a box per section of the first device working, on or off.</summary>
        public bool SectionShowManagementBar { get; set => Set(ref field, value); }

        public bool ShowAlarm { get; set => Set(ref field, value); }

        public bool ShowAlarmSummarized { get; set => Set(ref field, value); }

        public bool ShowDeviceWorkings { get; set => Set(ref field, value); }

        public bool ShowShapeList { get; set => Set(ref field, value); }

        public bool ShowTelemetryContinuos { get; set => Set(ref field, value); }

        public bool ShowTelemetryContinuosSummarized { get; set => Set(ref field, value); }

        public bool ShowTelemetryIntemittent { get; set => Set(ref field, value); }

        public bool ShowTelemetryIntemittentSummarized { get; set => Set(ref field, value); }

        public bool ShowTelemetryPontual { get; set => Set(ref field, value); }

        public bool ShowTelemetryPontualSummarized { get; set => Set(ref field, value); }

        public bool ShowViewOptions { get; set => Set(ref field, value); }

        public JoystickPosition JoystickPosition { get; set => Set(ref field, value); }

        public SimulationType SimulationType { get; set => Set(ref field, value); }

        public ViewMode ViewMode { get; set => Set(ref field, value); }

        public ViewOptionsPosition ViewOptionsPosition { get; set => Set(ref field, value); }

        public List<DeviceController> Controllers { get; } = new();

        public List<DeviceWorking> DeviceWorkings { get; } = new();

        public List<ShapeGraph> Shapes { get; } = new();

        public void AddDeviceController(DeviceController controller) => Add(Controllers, [controller], nameof(Controllers));

        public void AddRangeDeviceController(IEnumerable<DeviceController> controllers) => Add(Controllers, controllers, nameof(Controllers));

        public void RemoveDeviceController(DeviceController controller) => Remove(Controllers, controller, nameof(Controllers));

        public void AddDeviceWorking(DeviceWorking device) => Add(DeviceWorkings, [device], nameof(DeviceWorkings));

        public void AddRangeDeviceWorking(IEnumerable<DeviceWorking> devices) => Add(DeviceWorkings, devices, nameof(DeviceWorkings));

        public void RemoveDeviceWorking(DeviceWorking device) => Remove(DeviceWorkings, device, nameof(DeviceWorkings));

        public void AddShapeGraph(ShapeGraph shape) => Add(Shapes, [shape], nameof(Shapes));

        public void AddRangeShapeGraph(IEnumerable<ShapeGraph> shapes) => Add(Shapes, shapes, nameof(Shapes));

        public void RemoveShapeGraph(ShapeGraph shape) => Remove(Shapes, shape, nameof(Shapes));

        public void ResetShapeGraph()
        {
            Shapes.Clear();
            OnPropertyChanged(nameof(Shapes));
        }

        private void Add<T>(List<T> list, IEnumerable<T> items, string name)
        {
            list.AddRange(items);
            OnPropertyChanged(name);
        }

        private void Remove<T>(List<T> list, T item, string name)
        {
            if (list.Remove(item))
                OnPropertyChanged(name);
        }
    }
}
