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
