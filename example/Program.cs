// Plays a MAUI app and its platform handler: creates the controls, lays them out, sets values,
// taps, and paints each through PaintSurface into a PNG file in the folder given (default: output).
using SkiaSharp;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Color = Solribex.Mathematics.Model.Drawing.Color;
using Paint = Solribex.Mathematics.Model.Drawing.Paint;
using Solribex.Mathematics.Model.Geographic;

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

// A field near (-22, -47.9); offsets in metres east and north of it.
static Position2D Field(double east, double north) => new(new ArcDegree(-22 + north / ArcDegree.EarthRadius * 180 / Math.PI),
    new ArcDegree(-47.9 + east / ArcDegree.EarthRadius * 180 / Math.PI));

var mapaShape = Sized(new MapaShapeUI());
mapaShape.AddVehicle(12, 4);
mapaShape.AddVehicle(6, 3);
mapaShape.SetVehiclePositionAndHeading(Field(-30, -35), new ArcDegree(45), 0);
mapaShape.PontoA = Field(-45, -45);
mapaShape.PontoB = Field(45, 45);
mapaShape.SetSelectedVehiclePositionAndHeading(Field(20, 5), new ArcDegree(90));
mapaShape.SetManobra(new Metre(15), new Paint(new Color(0, 120, 255)), Field(45, 20), ArcDegree.Zero, true);
mapaShape.VistaAerea();
Save(mapaShape, "MapaShapeUI");
