/*
 * Paints a BigArrowWheelUI turned by Roll 180 and expects green at (100,130) and grey (60,60,60)
 * at (70,100). The corner pixel (3,3) must carry the (0,0,128) of Colors.Navy, given as
 * BackColorArrow.
 */
using Solribex.Apresentacao.Graficos.Maui;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class BigArrowWheelUITests
{
    [Fact]
    public void RollTurnsTheArrowInsideTheCompassOnTheBackColor()
    {
        var wheel = Sized(new BigArrowWheelUI { Distance = 12, BackColorArrow = Colors.Navy });
        wheel.Roll = 180;
        using var bitmap = Paint(wheel);
        Assert.True(Near(bitmap.GetPixel(100, 130), 0, 200, 0));
        Assert.True(Near(bitmap.GetPixel(70, 100), 60, 60, 60));
        Assert.True(Near(bitmap.GetPixel(3, 3), 0, 0, 128));
    }
}
