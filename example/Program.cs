// Plays a MAUI app and its platform handler: creates the controls, lays them out, sets values,
// taps, and paints each through PaintSurface into a PNG file in the folder given (default: output).
using SkiaSharp;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Drawing.Presentation.Maui;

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

// A live chart: a bound buffer of readings and a few marked points; one more reading arrives.
var readings = new Solribex.Apresentacao.Graficos.Graficos.CircularBuffer<float>(120);
for (int i = 0; i < 119; i++)
    readings.Add(20 + 5 * MathF.Sin(i / 8f) + i / 30f);
var chart = Sized(new GraficoXYUI { Width = 120, XAxisLabel = "tempo (s)", YAxisLabel = "temperatura (°C)" });
chart.ValuesToDrawList = readings;
chart.PointsToDrawList = new Solribex.Apresentacao.Graficos.Graficos.CircularBuffer<
    Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D>(8) { new(10, 25.3f), new(60, 16f), new(100, 28f) };
readings.Add(30);
Save(chart, "GraficoXYUI");

// GNSS fixes scattered around a point, in metres north and east of it.
static Solribex.Mathematics.Model.Geographic.Position2D Fix(double north, double east)
{
    const double degreesPerMetre = 180 / (Math.PI * 6371000);
    return new(new(-22.01 + north * degreesPerMetre), new(-47.05 + east * degreesPerMetre));
}
var target = Sized(new TargetComponentUI { NumberOfCircles = 4, TargetRadius = 2, PointRadius = 5 });
foreach (var (north, east) in new[] { (0.4, 0.3), (-0.5, 0.6), (0.2, -0.9), (-0.3, -0.2), (1.2, 0.5), (-0.9, -0.4) })
    target.PositionsToDrawList.Add(Fix(north, east));
Save(target, "TargetComponentUI");

// The same fixes and two far ones: only the 4 nearest within the radius get a dot.
var kdTarget = Sized(new TargetComponentKDTreeUI { PointRadius = 5, CantidadeDePontosEmTarget = 4 });
foreach (var (north, east) in new[] { (0.4, 0.3), (-0.5, 0.6), (0.2, -0.9), (-0.3, -0.2), (1.2, 0.5), (-0.9, -0.4), (4, 4), (-4, -4) })
    kdTarget.PositionsToDrawList.Add(Fix(north, east));
kdTarget.ZoomIn();
Save(kdTarget, "TargetComponentKDTreeUI");
