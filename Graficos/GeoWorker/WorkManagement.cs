using System.ComponentModel;
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Apresentacao.Graficos.GeoWorker.Types;
using Solribex.Apresentacao.Graficos.GeoWorker.WorkerSettings;
using Solribex.Apresentacao.Graficos.Guide;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using Solribex.Presentation.View;
using Pixel = Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Apresentacao.Graficos.GeoWorker
{
    /// <summary>
    /// The work management map of a <see cref="Worker"/>: its shapes at their places, its device
    /// workings with their implements and the area they have worked, and over them the section
    /// bar, the first controller's telemetry, the shape list, the view options and the joystick.
    /// </summary>
    public class WorkManagement : DoublePrecisionComponent
    {
        private static readonly Color ShapeColor = new(250, 230, 90);
        private static readonly Color ShapeFillColor = new(90, 250, 230, 90);
        private static readonly Color GridColor = new(70, 255, 255, 255);
        private static readonly Color BodyColor = new(235, 235, 235);
        private static readonly Color OutlineColor = new(30, 30, 30);
        private static readonly Color PanelColor = new(170, 20, 20, 20);
        private static readonly Color TextColor = new(255, 255, 255);
        private static readonly Color AlarmColor = new(255, 90, 70);

        private Dictionary<ShapeMap, ShapePart> shapeParts = new();
        private Dictionary<DeviceWorking, List<Sample>> trails = new();
        private DeviceController telemetryController;

        /// <summary>The image factory and the dialog are taken for the control's signature: nothing here draws images or opens files.</summary>
        public WorkManagement(IDoublePrecisionScreenFactory screenFactory, IImageFactory imageFactory, IOpenShapeFileDialog shapeFileDialog)
            : base(screenFactory)
        {
            Worker.PropertyChanged += Worker_PropertyChanged;
        }

        public Worker Worker { get; } = new();

        public void TryRedraw() => InvalidateDraw();

        /// <summary>
        /// Builds each shape's geometry in metres, keeps a worked trail for each device working (and
        /// drops those of the ones gone), and samples them, so that a change of sections starts or
        /// ends their worked area where they stand.
        /// </summary>
        public void ComposeDrawing()
        {
            shapeParts = Worker.Shapes.Select(graph => graph.Shape).Where(shape => shape is not null).Distinct()
                .ToDictionary(shape => shape, shape => new ShapePart(shape));
            trails = Worker.DeviceWorkings.Distinct().ToDictionary(device => device, device => trails.GetValueOrDefault(device) ?? new List<Sample>());
            ChangeDeviceWorkingPosition();
        }

        /// <summary>Tilts the camera by the perspective value, within its min and max, in the perspective view; straight down otherwise.</summary>
        public void SetPerspective() => View.Tilt = Worker.ViewMode == ViewMode.Perspective
            ? Limit(Worker.PerspectiveValue, Worker.PerspectiveValueMin, Worker.PerspectiveValueMax)
            : 0;

        /// <summary>Scales the view so that the ViewWidth by ViewHeight area fills it, magnified by the zoom within its limits.</summary>
        public void CalculateZoom() =>
            View.Scale = Math.Min(View.Width / Worker.ViewWidth, View.Height / Worker.ViewHeight) * Zoom;

        /// <summary>Adds the place and sections of each device working that moved (or switched) to its worked trail.</summary>
        public void ChangeDeviceWorkingPosition()
        {
            foreach (DeviceWorking device in Worker.DeviceWorkings)
            {
                if (!trails.TryGetValue(device, out List<Sample> trail))
                    trails[device] = trail = new List<Sample>();
                var sample = new Sample(device.Position.ToMetres(), device.Heading.Value, device.Sections.ToArray());
                if (trail.Count == 0 || trail[^1].Position != sample.Position || trail[^1].Heading != sample.Heading
                    || !trail[^1].Active.SequenceEqual(sample.Active))
                    trail.Add(sample);
            }
        }

        /// <summary>Shows the alarms and telemetry of <paramref name="controller"/>.</summary>
        public void ShowTelemetries(DeviceController controller)
        {
            telemetryController = controller;
            InvalidateDraw();
        }

        private double Zoom => Limit(Worker.Zoom, Worker.ZoomOutMax, Worker.ZoomInMax);

        private static double Limit(double value, double min, double max) => Math.Min(Math.Max(value, min), max);

        /// <summary>The control redraws on most settings; the telemetry panel's and the controller list are left to this.</summary>
        private void Worker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Worker.Controllers))
                ShowTelemetries(Worker.Controllers.FirstOrDefault());
            else if (e.PropertyName.StartsWith("ShowAlarm") || e.PropertyName.StartsWith("ShowTelemetry"))
                InvalidateDraw();
        }

        protected override void Draw(IDoublePrecisionScreen screen)
        {
            CalculateZoom();
            PlaceCamera();
            // Far enough to cover the screen, tilted or not.
            double reach = 2 * Math.Max(screen.Width, screen.Height) / View.Scale;
            if (Worker.DrawSquareGrid)
                DrawGrid(screen, reach);
            foreach (ShapeGraph graph in Worker.Shapes.Where(graph => graph.Shape is not null))
                DrawShape(screen, graph, reach);
            if (Worker.ShowDeviceWorkings)
            {
                foreach (DeviceWorking device in Worker.DeviceWorkings)
                    DrawDeviceWorking(screen, device);
            }
            DrawOverlays(screen.Pixels);
        }

        private void PlaceCamera()
        {
            DeviceWorking first = Worker.DeviceWorkings.FirstOrDefault();
            bool follow = first is not null && Worker.CameraView != CameraView.Overview;
            WorldPoint center = follow ? first.Position.ToMetres() : Middle();
            View.CenterX = center.X;
            View.CenterY = center.Y;
            View.Rotation = follow && Worker.CameraView == CameraView.Behind ? first.Heading.Value : 0;
        }

        /// <summary>The middle of all the shapes and device workings.</summary>
        private WorldPoint Middle()
        {
            var points = Worker.Shapes.Where(graph => graph.Shape is not null)
                .SelectMany(graph => Part(graph.Shape).Data.AllPoints().Select(point => Place(graph, point)))
                .Concat(Worker.DeviceWorkings.Select(device => device.Position.ToMetres())).ToList();
            return points.Count == 0
                ? new WorldPoint(View.CenterX, View.CenterY)
                : new WorldPoint((points.Min(p => p.X) + points.Max(p => p.X)) / 2, (points.Min(p => p.Y) + points.Max(p => p.Y)) / 2);
        }

        /// <summary>
        /// The point <paramref name="right"/> metres to the right and <paramref name="ahead"/> ahead of
        /// <paramref name="origin"/>, facing <paramref name="heading"/> degrees clockwise from north.
        /// </summary>
        private static WorldPoint Place(WorldPoint origin, double heading, double right, double ahead)
        {
            double angle = heading * Math.PI / 180, sin = Math.Sin(angle), cos = Math.Cos(angle);
            return new WorldPoint(origin.X + right * cos + ahead * sin, origin.Y - right * sin + ahead * cos);
        }

        private static WorldPoint Place(ShapeGraph graph, WorldPoint point) =>
            Place(graph.Position.ToMetres(), graph.Heading.Value, point.X, point.Y);

        private ShapePart Part(ShapeMap shape)
        {
            if (!shapeParts.TryGetValue(shape, out ShapePart part))
                shapeParts[shape] = part = new ShapePart(shape);
            return part;
        }

        /// <summary>Lines at a round number of metres, at least 40 pixels apart.</summary>
        private void DrawGrid(IDoublePrecisionScreen screen, double reach)
        {
            double step = Math.Pow(10, Math.Ceiling(Math.Log10(40 / View.Scale)));
            var paint = new Paint(GridColor, 1, true);
            double centerX = View.CenterX, centerY = View.CenterY;
            for (double x = Math.Floor((centerX - reach) / step) * step; x <= centerX + reach; x += step)
                screen.DrawLine(new WorldPoint(x, centerY - reach), new WorldPoint(x, centerY + reach), paint);
            for (double y = Math.Floor((centerY - reach) / step) * step; y <= centerY + reach; y += step)
                screen.DrawLine(new WorldPoint(centerX - reach, y), new WorldPoint(centerX + reach, y), paint);
        }

        /// <summary>
        /// Polygons filled, lines and points; with DrawShapeEdges the polygon edges that start at the
        /// PointsToRecoverVisibleEdges corners nearest the view's centre, within reach.
        /// </summary>
        private void DrawShape(IDoublePrecisionScreen screen, ShapeGraph graph, double reach)
        {
            ShapePart part = Part(graph.Shape);
            var line = new Paint(ShapeColor, 2, true);
            foreach (WorldPoint[] polygon in part.Polygons)
                screen.DrawPolygon(polygon.Select(point => Place(graph, point)), new Paint(ShapeFillColor));
            foreach (PolyLine2D polyline in part.Data.PolyLines)
                screen.DrawPolyline(polyline.Select(point => Place(graph, point)), line);
            foreach (WorldPoint point in part.Data.Points)
                screen.Pixels.DrawCircle(View.ToScreen(Place(graph, point)), 4, new Paint(ShapeColor));
            if (!Worker.DrawShapeEdges)
                return;
            // The view's centre in the shape's own metres.
            WorldPoint origin = graph.Position.ToMetres();
            double dx = View.CenterX - origin.X, dy = View.CenterY - origin.Y, angle = graph.Heading.Value * Math.PI / 180;
            var center = new WorldPoint(dx * Math.Cos(angle) - dy * Math.Sin(angle), dx * Math.Sin(angle) + dy * Math.Cos(angle));
            foreach ((int polygon, int index) in part.Vertices.Nearest(center, reach, Worker.PointsToRecoverVisibleEdges))
            {
                WorldPoint[] corners = part.Polygons[polygon];
                screen.DrawLine(Place(graph, corners[index]), Place(graph, corners[(index + 1) % corners.Length]), line);
            }
        }

        /// <summary>The worked area, the implement and the machine, at the default sizes.</summary>
        private void DrawDeviceWorking(IDoublePrecisionScreen screen, DeviceWorking device)
        {
            double length = Worker.DeviceWorkingDefaultHeight, width = Worker.DeviceWorkingApplyingDefaultWidtht;
            double depth = Worker.DeviceWorkingApplyingDefaultHeight;
            int sections = Worker.DeviceWorkingApplyingDefaultSections;
            if (trails.TryGetValue(device, out List<Sample> trail))
                DrawWorkedArea(screen, trail, sections, width, -(length + depth) / 2);

            WorldPoint position = device.Position.ToMetres();
            double heading = device.Heading.Value;
            Pixel at = View.ToScreen(position);
            (float scale, float screenHeading) = View.Local(position, heading);
            bool working = device.Sections.Take(sections).Any(on => on);
            VehicleSymbol.DrawImplement(screen.Pixels, at, screenHeading, (float)(length / 2) * scale, (float)width * scale,
                (float)depth * scale, SectionColors(device),
                working ? Worker.DeviceWorkingApplyingDefaultWorkColor : Worker.DeviceWorkingApplyingDefaultColor);
            // The arrow is six tenths as wide as it is long: the longest that fits the machine's size.
            VehicleSymbol.Draw(screen.Pixels, at, screenHeading, (float)Math.Min(length, Worker.DeviceWorkingDefaultWidth / 0.6) * scale,
                BodyColor, OutlineColor);
        }

        private List<Color> SectionColors(DeviceWorking device) => Enumerable.Range(0, Math.Max(Worker.DeviceWorkingApplyingDefaultSections, 0))
            .Select(i => IsOn(device.Sections, i) ? Worker.SectionDefaultActiveColor : Worker.SectionDefaultInactiveColor).ToList();

        private static bool IsOn(IReadOnlyList<bool> sections, int index) => index < sections.Count && sections[index];

        /// <summary>For each section, a strip along the trail from where it was turned on to where it was turned off.</summary>
        private void DrawWorkedArea(IDoublePrecisionScreen screen, List<Sample> trail, int sections, double width, double back)
        {
            var paint = new Paint(Worker.SectionDefaultWorkColor);
            var left = new List<WorldPoint>();
            var right = new List<WorldPoint>();
            for (int i = 0; i < sections; i++)
            {
                double from = -width / 2 + i * width / sections, to = from + width / sections;
                foreach (Sample sample in trail)
                {
                    bool on = IsOn(sample.Active, i);
                    if (on || left.Count > 0)
                    {
                        left.Add(Place(sample.Position, sample.Heading, from, back));
                        right.Add(Place(sample.Position, sample.Heading, to, back));
                    }
                    if (!on)
                        Fill();
                }
                Fill();
            }

            void Fill()
            {
                if (left.Count > 1)
                    screen.DrawPolygon(left.Concat(Enumerable.Reverse(right)), paint);
                left.Clear();
                right.Clear();
            }
        }

        private void DrawOverlays(ISinglePrecisionScreen pixels)
        {
            float size = Math.Max(10, Math.Min(pixels.Width, pixels.Height) * 0.035f);
            bool optionsRight = Worker.ViewOptionsPosition == ViewOptionsPosition.Right;
            if (Worker.ShowViewOptions)
                DrawPanel(pixels, ViewOptions().Select(text => (text, TextColor)).ToList(), optionsRight, false, size);
            if (Worker.ShowShapeList)
                DrawPanel(pixels, Worker.Shapes.Select(graph => (graph.Name, ShapeColor)).ToList(), !optionsRight, false, size);
            bool joystick = Worker.SimulationType == SimulationType.Joystick;
            bool joystickRight = Worker.JoystickPosition == JoystickPosition.Right;
            if (joystick)
                DrawJoystick(pixels, joystickRight);
            DrawPanel(pixels, TelemetryLines(), joystick && !joystickRight, true, size);
            DeviceWorking first = Worker.DeviceWorkings.FirstOrDefault();
            if (Worker.SectionShowManagementBar && first is not null)
                DrawSectionBar(pixels, SectionColors(first));
        }

        private IEnumerable<string> ViewOptions()
        {
            yield return $"Vista: {Worker.ViewMode} {View.Tilt:0}°";
            yield return $"Câmera: {Worker.CameraView}";
            yield return $"Zoom: {Zoom:0.##}x ({Worker.ZoomOutMax:0.##} a {Worker.ZoomInMax:0.##})";
            yield return $"Perspectiva: {Worker.PerspectiveValueMin:0} a {Worker.PerspectiveValueMax:0}°, passo {Worker.PerspectiveIncrement:0.#}°";
            yield return $"Área: {Worker.ViewWidth:0} x {Worker.ViewHeight:0} m";
        }

        /// <summary>The readings of the shown controller that the Show flags ask for, alarms first.</summary>
        private List<(string, Color)> TelemetryLines()
        {
            var lines = new List<(string, Color)>();
            if (telemetryController is not DeviceController controller || !Worker.Controllers.Contains(controller))
                return lines;
            var groups = new (bool Show, Readings Readings, Color Color)[]
            {
                (Worker.ShowAlarm, controller.Alarms, AlarmColor),
                (Worker.ShowAlarmSummarized, controller.AlarmsSummarized, AlarmColor),
                (Worker.ShowTelemetryContinuos, controller.TelemetryContinuos, TextColor),
                (Worker.ShowTelemetryContinuosSummarized, controller.TelemetryContinuosSummarized, TextColor),
                (Worker.ShowTelemetryPontual, controller.TelemetryPontuals, TextColor),
                (Worker.ShowTelemetryPontualSummarized, controller.TelemetryPontualsSummarized, TextColor),
                (Worker.ShowTelemetryIntemittent, controller.TelemetryIntermittents, TextColor),
                (Worker.ShowTelemetryIntemittentSummarized, controller.TelemetryIntermittentsSummarized, TextColor)
            };
            foreach (var group in groups.Where(group => group.Show))
                lines.AddRange(group.Readings.Select(reading => ($"{reading.Key}: {reading.Value}", group.Color)));
            return lines;
        }

        /// <summary>Lines of text on a dark box in a corner.</summary>
        private static void DrawPanel(ISinglePrecisionScreen pixels, List<(string Text, Color Color)> lines, bool right, bool bottom, float size)
        {
            if (lines.Count == 0)
                return;
            float lineHeight = size * 1.3f, margin = size / 2;
            float width = lines.Max(line => pixels.MeasureText(line.Text, new Paint(TextColor, 1, false, size))) + size;
            float height = lines.Count * lineHeight + size / 2;
            float left = right ? pixels.Width - width - margin : margin, top = bottom ? pixels.Height - height - margin : margin;
            pixels.DrawRectangle(new Rectangle2D(left, top, width, height), new Paint(PanelColor));
            for (int i = 0; i < lines.Count; i++)
                pixels.DrawText(lines[i].Text, new Pixel(left + size / 2, top + size / 4 + lineHeight * (i + 0.5f)),
                    new Paint(lines[i].Color, 1, false, size), TextAlign.Left);
        }

        /// <summary>A box per section, across the top, SectionDefaultVerticalOffset down.</summary>
        private void DrawSectionBar(ISinglePrecisionScreen pixels, List<Color> colors)
        {
            float width = (float)Worker.SectionDefaultWidth, height = (float)Worker.SectionDefaultHeight;
            float left = (pixels.Width - width * colors.Count) / 2, top = (float)Worker.SectionDefaultVerticalOffset;
            for (int i = 0; i < colors.Count; i++)
            {
                var box = new Rectangle2D(left + i * width, top, width, height);
                pixels.DrawRectangle(box, new Paint(colors[i]));
                pixels.DrawRectangle(box, new Paint(OutlineColor, 1, true));
            }
        }

        private static void DrawJoystick(ISinglePrecisionScreen pixels, bool right)
        {
            float radius = Math.Min(pixels.Width, pixels.Height) * 0.1f;
            var center = new Pixel(right ? pixels.Width - radius * 1.3f : radius * 1.3f, pixels.Height - radius * 1.3f);
            pixels.DrawCircle(center, radius, new Paint(PanelColor));
            pixels.DrawCircle(center, radius, new Paint(TextColor, 2, true));
            pixels.DrawCircle(center, radius * 0.4f, new Paint(TextColor));
        }

        /// <summary>Where a device working was, which way it faced and which of its sections were on.</summary>
        private sealed record Sample(WorldPoint Position, double Heading, bool[] Active);

        /// <summary>A shape map in metres from its graph's position, and a tree of its polygons' corners.</summary>
        private sealed class ShapePart
        {
            public ShapePart(ShapeMap shape)
            {
                Data = DataConverter.ShapeMapToGeometryData(shape);
                Polygons = Data.Polygons.Select(ring => ring.ToArray()).ToList();
                Vertices = new KdTree<(int, int)>(Polygons.SelectMany((ring, polygon) => ring.Select((_, index) => (polygon, index))),
                    corner => Polygons[corner.Item1][corner.Item2]);
            }

            public GeometryData Data { get; }

            public List<WorldPoint[]> Polygons { get; }

            public KdTree<(int Polygon, int Index)> Vertices { get; }
        }
    }
}
