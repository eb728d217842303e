using SkiaSharp;
using Solribex.Drawing.Presentation.Maui;

namespace Solribex.Apresentacao.Graficos.Tests;

/// <summary>Does what a page and the platform handler do: lays a control out and paints it.</summary>
internal static class Painter
{
    public static T Sized<T>(T control, int width = 200, int height = 200) where T : MauiComponent
    {
        ((IView)control).Arrange(new Rect(0, 0, width, height));
        return control;
    }

    public static SKBitmap Paint(MauiComponent control)
    {
        var bitmap = new SKBitmap((int)control.Width, (int)control.Height);
        using var canvas = new SKCanvas(bitmap);
        control.PaintSurface(canvas, bitmap.Width, bitmap.Height);
        return bitmap;
    }

    /// <summary>True when the pixel is within a few units of the colour on each channel.</summary>
    public static bool Near(SKColor pixel, int red, int green, int blue, int tolerance = 12) =>
        Math.Abs(pixel.Red - red) <= tolerance && Math.Abs(pixel.Green - green) <= tolerance &&
        Math.Abs(pixel.Blue - blue) <= tolerance;
}
