/*
 * Sets the scale bar's width, paints it in a 200 by 60 view and reads the bar's span along row 37,
 * checking it stays centred and that each width change raises one repaint.
 */
using SkiaSharp;
using Solribex.Apresentacao.Graficos.Maui;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class ScaleComponentUITests
{
    /// <summary>The first and last painted pixel on the bar's middle row (y 37 for the default font and height).</summary>
    private static (int Left, int Right) BarExtent(SKBitmap bitmap)
    {
        // Every column with any alpha on row 37 counts as painted; Min and Max give the bar's ends
        // and throw if the row is empty.
        var painted = Enumerable.Range(0, bitmap.Width).Where(x => bitmap.GetPixel(x, 37).Alpha > 0).ToList();
        return (painted.Min(), painted.Max());
    }

    [Fact]
    public void ChangedScaleWidthRepaintsTheBarAtItsNewLength()
    {
        var scale = Sized(new ScaleComponentUI(), 200, 60);
        int repaints = 0;
        scale.SurfaceInvalidated += (_, _) => repaints++;
        scale.ScaleWidth = 100;
        using (var first = Paint(scale))
        {
            var (left, right) = BarExtent(first);
            // A width of 100 centred in 200 pixels spans about 50 to 150; the ranges allow a pixel
            // or two either way.
            Assert.InRange(left, 48, 51);
            Assert.InRange(right, 149, 152);
            // The bar holds both black and white stretches, not a single colour.
            Assert.True(Near(first.GetPixel(60, 37), 0, 0, 0));
            Assert.True(Near(first.GetPixel(85, 37), 255, 255, 255));
        }

        repaints = 0;
        scale.ScaleWidth = 160;
        Assert.Equal(1, repaints);
        using var second = Paint(scale);
        var (newLeft, newRight) = BarExtent(second);
        // At 160 the bar spans about 20 to 180, still centred.
        Assert.InRange(newLeft, 18, 21);
        Assert.InRange(newRight, 179, 182);
    }
}
