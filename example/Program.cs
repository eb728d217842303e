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
Save(dashboard, "DashboardUI");
