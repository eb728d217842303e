/*
 * Paints an ArrowWheelUI with Roll 90 and expects green (0,200,0) at pixel (145,100), while
 * (100,55) keeps the grey (60,60,60).
 */
using Solribex.Apresentacao.Graficos.Maui;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class ArrowWheelUITests
{
    [Fact]
    public void RollTurnsTheArrowToThatHeading()
    {
        var wheel = Sized(new ArrowWheelUI { Distance = 12 });
        wheel.Roll = 90;
        using var bitmap = Paint(wheel);
        Assert.True(Near(bitmap.GetPixel(145, 100), 0, 200, 0));
        Assert.True(Near(bitmap.GetPixel(100, 55), 60, 60, 60));
    }
}
