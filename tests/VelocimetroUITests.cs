/*
 * Sets the speed and the maximum of the speedometer and checks where the orange needle is painted
 * and that a speed change raises one repaint.
 */
using Solribex.Apresentacao.Graficos.Maui.Georeferencing;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class VelocimetroUITests
{
    [Fact]
    public void TheNeedleStandsAtTheSpeedOnAScaleUpToTheMaximum()
    {
        var velocimetro = Sized(new VelocimetroUI());
        int repaints = 0;
        velocimetro.SurfaceInvalidated += (_, _) => repaints++;
        velocimetro.VelocidadeAtual = 40;
        using (var half = Paint(velocimetro))
            Assert.True(Near(half.GetPixel(100, 62), 255, 80, 0));
        Assert.Equal(1, repaints);

        velocimetro.VelocidadeMaxima = 160;
        using var quarter = Paint(velocimetro);
        // With the maximum raised to 160, the speed of 40 moves the needle off the top, leaving
        // the dark face at (100, 62) and the needle at (65, 85).
        Assert.True(Near(quarter.GetPixel(100, 62), 30, 30, 30));
        Assert.True(Near(quarter.GetPixel(65, 85), 255, 80, 0));
    }
}
