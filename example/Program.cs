// Plays a MAUI app and its platform handler: creates the controls, lays them out, sets values,
// taps, and paints each through PaintSurface into a PNG file in the folder given (default: output).
using System.Collections.ObjectModel;
using SkiaSharp;
using Solribex.Apresentacao.Graficos.GeoWorker.Types;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

string output = args.Length > 0 ? args[0] : "output";
Directory.CreateDirectory(output);

// The layout pass of a page: gives the control its size.
static T Sized<T>(T control, int width = 400, int height = 400) where T : MauiComponent
{
    ((IView)control).Arrange(new Rect(0, 0, width, height));
    return control;
}

// The platform handler's paint: draws the control on a bitmap and writes it as a PNG.
void Save(MauiComponent control, string name)
{
    int width = (int)control.Width, height = (int)control.Height;
    using var bitmap = new SKBitmap(width, height);
    using var canvas = new SKCanvas(bitmap);
    control.PaintSurface(canvas, width, height);
    using SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
    File.WriteAllBytes(Path.Combine(output, name + ".png"), png.ToArray());
    Console.WriteLine(Path.Combine(output, name + ".png"));
}

var horizon = Sized(new AirHorizonUI());
horizon.Pitch = 10;
horizon.Roll = 20;
Save(horizon, "AirHorizonUI");

// A field and a road; a sprayer crosses the field with three of its four sections on.
var field = new ShapeGraph
{
    Name = "Talhão 7", Latitude = new ArcDegree(-23.5), Longitude = new ArcDegree(-47.5),
    Shape = new ShapeMap(new PolygonShape(new Polygon2D(new(0, 0), new(0.0005, 0), new(0.0006, 0.0004), new(0.0001, 0.0005))))
};
var road = new ShapeGraph
{
    Name = "Estrada", Latitude = new ArcDegree(-23.5), Longitude = new ArcDegree(-47.5),
    Shape = new ShapeMap(new PolyLineShape(new PolyLine2D(new(-0.0001, -0.0001), new(0.0008, -0.0001))))
};
var sprayer = new DeviceWorking { Latitude = new ArcDegree(-23.49995), Longitude = new ArcDegree(-47.4998) };
var sprayerController = new DeviceController();
sprayerController.TelemetryContinuos.Set("Velocidade", "8,5 km/h");
sprayerController.Alarms.Set("Seção 2", "bico entupido");
var workerMap = Sized(new WorkerManagementUI
{
    ShowDeviceWorkings = true, DrawShapeEdges = true, DrawSquareGrid = true, SectionShowManagementBar = true,
    ShowShapeList = true, ShowViewOptions = true, ShowAlarm = true, ShowTelemetryContinuos = true,
    ViewWidth = 90, ViewHeight = 90
});
workerMap.Shapes = new ObservableCollection<ShapeGraph> { field, road };
workerMap.DeviceWorkings = new ObservableCollection<DeviceWorking> { sprayer };
workerMap.Controllers = new ObservableCollection<DeviceController> { sprayerController };
foreach (int section in new[] { 0, 2, 3 })
    sprayer.SetSection(section, true);
for (int step = 1; step <= 5; step++)
    sprayer.MoveTo(new Position2D(new ArcDegree(-23.49995 + step * 0.00005), new ArcDegree(-47.4998 + step * 0.00001)), new ArcDegree(11));
Save(workerMap, "WorkerManagementUI");
