// Plays a MAUI app and its platform handler: creates the controls, lays them out, sets values,
// taps, and paints each through PaintSurface into a PNG file in the folder given (default: output).
using System.Collections.ObjectModel;
using SkiaSharp;
using Solribex.Apresentacao.Graficos.GeoWorker.Types;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Apresentacao.Graficos.Relatorio.Strategies;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Color = Solribex.Mathematics.Model.Drawing.Color;
using Paint = Solribex.Mathematics.Model.Drawing.Paint;

// Renders each control to a PNG in turn. Sized lays the control out at a fixed pixel size, the
// script sets its properties or calls its methods, and Save paints it through PaintSurface onto a
// bitmap of that size. Save then writes the file and prints its path. The output folder comes from
// the first argument, else "output", and is created before any write. Save reads the size that
// Sized set, so every control goes through Sized first; state changed after a Save, such as a tap,
// shows only in a later Save.
string output = args.Length > 0 ? args[0] : "output";
// CreateDirectory returns quietly when the folder already exists; without it the first
// WriteAllBytes would fail on a fresh folder.
Directory.CreateDirectory(output);

// The layout pass of a page: gives the control its size.
static T Sized<T>(T control, int width = 400, int height = 400) where T : MauiComponent
{
    ((IView)control).Arrange(new Rect(0, 0, width, height));
    // Returning the control lets construction, initialiser and layout sit in one expression at
    // each call site.
    return control;
}

// The platform handler's paint: draws the control on a bitmap and writes it as a PNG.
void Save(MauiComponent control, string name)
{
    // Width and Height are the doubles that Arrange set; the casts drop any fraction, so a 400 by
    // 400 layout gives a 400 by 400 bitmap.
    int width = (int)control.Width, height = (int)control.Height;
    using var bitmap = new SKBitmap(width, height);
    using var canvas = new SKCanvas(bitmap);
    // PaintSurface clears to the control's BackgroundColor unless the control was built
    // transparent, and stores the offsets that a later Touch subtracts.
    control.PaintSurface(canvas, width, height);
    using SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
    // The name is the file name, so a second Save under the same name replaces the earlier file.
    File.WriteAllBytes(Path.Combine(output, name + ".png"), png.ToArray());
    Console.WriteLine(Path.Combine(output, name + ".png"));
}

var horizon = Sized(new AirHorizonUI());
horizon.Pitch = 10;
horizon.Roll = 20;
Save(horizon, "AirHorizonUI");

var arrowWheel = Sized(new ArrowWheelUI());
arrowWheel.Roll = 45;
arrowWheel.Distance = 125.5f;
Save(arrowWheel, "ArrowWheelUI");

var bigArrowWheel = Sized(new BigArrowWheelUI());
bigArrowWheel.Roll = 250;
bigArrowWheel.Distance = 38.2f;
Save(bigArrowWheel, "BigArrowWheelUI");

var tachometer = Sized(new Solribex.Apresentacao.Graficos.Maui.Georeferencing.TachometerUI());
tachometer.MinLimit = 30;
tachometer.MaxLimit = 80;
tachometer.Percentage = 65;
Save(tachometer, "TachometerUI");

var velocimetro = Sized(new Solribex.Apresentacao.Graficos.Maui.Georeferencing.VelocimetroUI());
velocimetro.VelocidadeAtual = 23.6f;
Save(velocimetro, "VelocimetroUI");

var tank = Sized(new TankSpreaderUI(), 300, 400);
tank.TankCurrent = 100;
Save(tank, "TankSpreaderUI");

// A field and its guidance lines, each shape map a layer; the field is recoloured.
var shapeGuide = Sized(new Solribex.Apresentacao.Graficos.Maui.Guide.GuideUI { BackgroundColor = Colors.White });
shapeGuide.ShapeMaps = new ObservableCollection<ShapeMap>();
shapeGuide.ShapeMaps.Add(new ShapeMap(new PolygonShape(new Polygon2D(
    new(-47.060, -22.010), new(-47.040, -22.006), new(-47.036, -22.024), new(-47.058, -22.028)))));
// Six lines are spaced 0.004 apart in X, each running from Y -22.0285 to -22.0055 and leaning
// 0.001 west at its top end. For example, i = 0 gives -47.0575 to -47.0585 and i = 5 gives
// -47.0375 to -47.0385, both inside the field's X span of -47.060 to -47.036. This second map
// holds the lines and a point, so index 0 in SelectLayer below is the field.
shapeGuide.ShapeMaps.Add(new ShapeMap(
    new PolyLineShape(Enumerable.Range(0, 6).Select(i => new PolyLine2D(
        new(-47.0575 + i * 0.004, -22.0285), new(-47.0585 + i * 0.004, -22.0055))).ToArray()),
    new PointShape(new(-47.048, -22.017))));
shapeGuide.SelectLayer(0);
shapeGuide.ChageColorSelectedLayer(Colors.SaddleBrown);
shapeGuide.Centralize();
Save(shapeGuide, "Guide.GuideUI");

var map = Sized(new MapUI());
map.SetVehiclePosition(30, 20, 60);
map.ConfigureImplement(24, 6, SKColors.DeepSkyBlue);
// Each point steps 4 units further back from (30, 20) along the same angle of 60 given to the
// vehicle: i = 1 gives about (26.54, 18) and i = 12 gives about (-11.57, -4).
for (int i = 1; i <= 12; i++)
    map.AddPoint(new Point(30 - 4 * i * Math.Sin(Math.PI / 3), 20 - 4 * i * Math.Cos(Math.PI / 3)), SKColors.LimeGreen, 3);
map.AddPoint(new Point(55, 45), SKColors.Red, 6);
map.ZoomIn();
map.CenterView();
Save(map, "MapUI");

// A point, a polyline and a polygon, X longitude and Y latitude in degrees.
ShapeMap Field(double lon, double lat) => new(
    new PointShape(new(lon, lat)),
    new PolyLineShape(new PolyLine2D(new(lon - 0.004, lat - 0.003), new(lon, lat - 0.001), new(lon + 0.004, lat - 0.003))),
    new PolygonShape(new Polygon2D(new(lon - 0.003, lat + 0.001), new(lon + 0.003, lat + 0.001), new(lon + 0.002, lat + 0.004), new(lon - 0.002, lat + 0.004))));

var shapefiles = Sized(new ShapefileMapUI());
// The second field sits 0.01 degrees east and 0.005 south of the first, more than any shape's
// width of at most 0.008, so the two sets do not overlap; Centralize runs after both are loaded.
shapefiles.LoadShapefile(Field(-47.06, -22.9));
shapefiles.LoadShapefile(Field(-47.05, -22.905));
shapefiles.Centralize();
Save(shapefiles, "ShapefileMapUI");

var staticShapefile = Sized(new StaticShapefileMapUI());
staticShapefile.ShapeMap = Field(-47.06, -22.9);
Save(staticShapefile, "StaticShapefileMapUI");

var scale = Sized(new ScaleComponentUI { BackgroundColor = Colors.White }, 300, 80);
scale.FontSize = 16;
scale.ScaleWidth = 200;
scale.ScaleHeight = 12;
Save(scale, "ScaleComponentUI");

var dashboard = Sized(new DashboardUI(), 800, 480);
dashboard.Rpm = 18;
dashboard.Speed = 42;
dashboard.FuelLevel = 15;
dashboard.Temperature = 86;
dashboard.RunningHours = 1234;
dashboard.IsNeutral = true;
dashboard.IsOperatorOnSeat = true;
dashboard.IsDoorOpen = true;
dashboard.IsAirConditionerOn = true;
dashboard.IsLeftSuspensionAtMaximumPressure = true;
dashboard.IsLowBeamButtonLightOn = true;
dashboard.IsHazardLightButtonLightOn = true;
dashboard.IsHazardLightButtonPressed = true;
dashboard.LeftSignCommand = new Command(pressed => Console.WriteLine($"left sign: {pressed}"));
Save(dashboard, "DashboardUI");
// A tap on the left sign button, where the first frame placed it, then the frame after it.
dashboard.Touch(10 + 38, 396 + 38);
// This frame is written under the same name and replaces the first DashboardUI.png, though both
// paths are printed.
Save(dashboard, "DashboardUI");

// A live chart: a bound buffer of readings and a few marked points; one more reading arrives.
var readings = new Solribex.Apresentacao.Graficos.Graficos.CircularBuffer<float>(120);
// There are 119 readings: a sine of amplitude 5 with a period of about 50 samples on a rise of
// 1/30 per sample. For example, i = 0 gives 20 and i = 118 gives about 28.0.
for (int i = 0; i < 119; i++)
    readings.Add(20 + 5 * MathF.Sin(i / 8f) + i / 30f);
var chart = Sized(new GraficoXYUI { Width = 120, XAxisLabel = "tempo (s)", YAxisLabel = "temperatura (°C)" });
chart.ValuesToDrawList = readings;
chart.PointsToDrawList = new Solribex.Apresentacao.Graficos.Graficos.CircularBuffer<
    Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D>(8) { new(10, 25.3f), new(60, 16f), new(100, 28f) };
// This reading is added after the buffer is handed to the chart but before painting; it is the
// 120th, the capacity the buffer was given.
readings.Add(30);
Save(chart, "GraficoXYUI");

// GNSS fixes scattered around a point, in metres north and east of it.
static Position2D Fix(double north, double east)
{
    // With ArcDegree.EarthRadius in metres, an arc of s metres spans s / R radians, and 180 / π
    // turns that into degrees.
    const double degreesPerMetre = 180 / (Math.PI * ArcDegree.EarthRadius);
    // The first value is the latitude, moved by north; the second is the longitude, moved by east
    // with the same factor.
    return new(new(-22.01 + north * degreesPerMetre), new(-47.05 + east * degreesPerMetre));
}
var target = Sized(new TargetComponentUI { NumberOfCircles = 4, TargetRadius = 2, PointRadius = 5 });
// All six fixes lie within 1.3 metres of the centre; the farthest, (1.2, 0.5), is exactly that
// far.
foreach (var (north, east) in new[] { (0.4, 0.3), (-0.5, 0.6), (0.2, -0.9), (-0.3, -0.2), (1.2, 0.5), (-0.9, -0.4) })
    target.PositionsToDrawList.Add(Fix(north, east));
Save(target, "TargetComponentUI");

// The same fixes and two far ones: only the 4 nearest within the radius get a dot.
var kdTarget = Sized(new TargetComponentKDTreeUI { PointRadius = 5, CantidadeDePontosEmTarget = 4 });
// The two extra fixes, (4, 4) and (-4, -4), are about 5.66 metres out, over four times as far as
// any of the first six.
foreach (var (north, east) in new[] { (0.4, 0.3), (-0.5, 0.6), (0.2, -0.9), (-0.3, -0.2), (1.2, 0.5), (-0.9, -0.4), (4, 4), (-4, -4) })
    kdTarget.PositionsToDrawList.Add(Fix(north, east));
kdTarget.ZoomIn();
Save(kdTarget, "TargetComponentKDTreeUI");

var mapa = Sized(new MapaUI { BackgroundColor = Colors.White, SizePoint = 0.8f });
mapa.LoadTelemetria();
mapa.AddTelemetriaPontoal(
    new() { new(new(63.9917), new(-22.6056)), new(new(63.99165), new(-22.6057)), new(new(63.9916), new(-22.6058)) },
    new() { new(new() { 1 }), new(new() { 8 }), new(new() { 14 }) },
    new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15), 0, 2);
mapa.CrearOuModificarEscala(80, 10, 4);
foreach (var faixa in mapa.GetDadosParaHistogramaAllTelemetriaPontoal())
    Console.WriteLine($"MapaUI points {faixa.Minimo}-{faixa.Maximo}: {faixa.Quantidade}");
Save(mapa, "MapaUI");

var guide = Sized(new GuideUI { BackgroundColor = Colors.WhiteSmoke, VehicleVisibility = true });
guide.LoadTelemetria();
guide.ShapeMap = new ShapeMap(
    new PolygonShape(new Polygon2D(new(-22.6063, 63.9912), new(-22.6053, 63.9912), new(-22.6053, 63.9919), new(-22.6063, 63.9919))),
    new PolyLineShape(new PolyLine2D(new(-22.6062, 63.99125), new(-22.6054, 63.99185))),
    new PointShape(new(-22.6062, 63.9918)), new PointShape(new(-22.6054, 63.99125)));
// ShapeMap points are (X, Y) while Position2D takes the Y value first, so the vehicle at X
// -22.60575, Y 63.99155 lies inside the rectangle.
guide.VehiclePosition = new(new(63.99155), new(-22.60575));
guide.VehicleAngleCompas = new(45);
Save(guide, "GuideUI");

// A field near (-22, -47.9); offsets in metres east and north of it.
static Position2D FieldPosition(double east, double north) => new(new ArcDegree(-22 + north / ArcDegree.EarthRadius * 180 / Math.PI),
    new ArcDegree(-47.9 + east / ArcDegree.EarthRadius * 180 / Math.PI));

var mapaShape = Sized(new MapaShapeUI());
mapaShape.AddVehicle(12, 4);
mapaShape.AddVehicle(6, 3);
// FieldPosition takes east first and north second, the reverse of Fix; (-30, -35) is 30 metres
// west and 35 metres south of the field point.
mapaShape.SetVehiclePositionAndHeading(FieldPosition(-30, -35), new ArcDegree(45), 0);
// A and B sit at opposite corners: A is 45 metres west and south, and B is 45 metres east and
// north.
mapaShape.PontoA = FieldPosition(-45, -45);
mapaShape.PontoB = FieldPosition(45, 45);
mapaShape.SetSelectedVehiclePositionAndHeading(FieldPosition(20, 5), new ArcDegree(90));
mapaShape.SetManobra(new Metre(15), new Paint(new Color(0, 120, 255)), FieldPosition(45, 20), ArcDegree.Zero, true);
mapaShape.VistaAerea();
Save(mapaShape, "MapaShapeUI");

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
// Sections 0, 2 and 3 are switched on and section 1 stays off, all before any move.
foreach (int section in new[] { 0, 2, 3 })
    sprayer.SetSection(section, true);
// Each step moves 0.00005 degrees north and 0.00001 east. At latitude -23.5 that is about 10
// degrees east of north on the ground, close to the heading of 11 passed. The fifth step ends at
// -23.49970, -47.49975.
for (int step = 1; step <= 5; step++)
    sprayer.MoveTo(new Position2D(new ArcDegree(-23.49995 + step * 0.00005), new ArcDegree(-47.4998 + step * 0.00001)), new ArcDegree(11));
Save(workerMap, "WorkerManagementUI");
