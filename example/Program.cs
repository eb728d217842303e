// Plays a MAUI app and its platform handler: creates the controls, lays them out, sets values,
// taps, and paints each through PaintSurface into a PNG file in the folder given (default: output).
using SkiaSharp;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Apresentacao.Graficos.Relatorio.Strategies;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.GeoMapping;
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

var guide = Sized(new GuideUI { BackgroundColor = Colors.WhiteSmoke });
guide.LoadTelemetria();
guide.ShapeMap = new ShapeMap(
    new PolygonShape(new Polygon2D(new(-22.6063, 63.9912), new(-22.6053, 63.9912), new(-22.6053, 63.9919), new(-22.6063, 63.9919))),
    new PolyLineShape(new PolyLine2D(new(-22.6062, 63.99125), new(-22.6054, 63.99185))),
    new PointShape(new(-22.6062, 63.9918)), new PointShape(new(-22.6054, 63.99125)));
guide.VehiclePosition = new(new(63.99155), new(-22.60575));
guide.VehicleAngleCompas = new(45);
Save(guide, "GuideUI");
