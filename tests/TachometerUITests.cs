/*
 * Sets the tachometer's percentage and checks where the orange pointer is painted and that each
 * set raises one repaint.
 */
using Solribex.Apresentacao.Graficos.Maui.Georeferencing;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class TachometerUITests
{
    [Fact]
    public void PercentageMovesThePointerAndRepaints()
    {
        var tachometer = Sized(new TachometerUI());
        int repaints = 0;
        tachometer.SurfaceInvalidated += (_, _) => repaints++;
        tachometer.Percentage = 50;
        using (var half = Paint(tachometer))
            Assert.True(Near(half.GetPixel(100, 62), 255, 80, 0));
        Assert.Equal(1, repaints);

        tachometer.Percentage = 0;
        using var none = Paint(tachometer);
        // At 0 the top of the dial shows its dark face and the pointer lies toward the lower left,
        // at (73, 127).
        Assert.True(Near(none.GetPixel(100, 62), 30, 30, 30));
        Assert.True(Near(none.GetPixel(73, 127), 255, 80, 0));
    }
}
