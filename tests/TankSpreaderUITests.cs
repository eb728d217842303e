/*
 * Checks the spreader tank's fill height against its current amount and size, its colour
 * properties, and a markup binding of TextColor.
 */
using Solribex.Apresentacao.Graficos.Maui;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class TankSpreaderUITests
{
    [Fact]
    public void TheTankIsFilledToTheCurrentAmountOverItsSize()
    {
        var tank = Sized(new TankSpreaderUI());
        tank.TankCurrent = 75;
        using (var half = Paint(tank))
        {
            // At 75 with the default size the fill reaches row 130 but not row 70.
            Assert.True(Near(half.GetPixel(100, 130), 120, 151, 32));
            Assert.False(Near(half.GetPixel(100, 70), 120, 151, 32));
        }

        tank.TankSize = 100;
        tank.TankColor = Color.FromRgba(255, 0, 0, 128);
        using var threeQuarters = Paint(tank);
        // With TankSize 100, 75 fills three quarters, up to row 80; Near compares only red, green
        // and blue, so the colour's half alpha is not checked here.
        Assert.True(Near(threeQuarters.GetPixel(100, 80), 255, 0, 0));
        // Both colour properties read back exactly what was set.
        Assert.Equal(Color.FromRgba(255, 0, 0, 128), tank.TankColor);
        tank.TankUpColor = Color.FromRgba(0, 0, 255, 128);
        Assert.Equal(Color.FromRgba(0, 0, 255, 128), tank.TankUpColor);
    }

    [Fact]
    public void APageBindsTheTextColorInMarkup()
    {
        // The anonymous BindingContext supplies Colour, which the markup binds one way to
        // TextColor.
        var tank = new TankSpreaderUI { BindingContext = new { Colour = Colors.Red } };
        Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(tank,
            "<g:TankSpreaderUI xmlns=\"http://schemas.microsoft.com/dotnet/2021/maui\" " +
            "xmlns:g=\"clr-namespace:Solribex.Apresentacao.Graficos.Maui;assembly=Solribex.Apresentacao.Graficos.Maui\" " +
            "TextColor=\"{Binding Colour, Mode=OneWay}\" />");
        Assert.Equal(Colors.Red, tank.TextColor);
    }

    [Fact]
    public void WithoutTheUpTextTheTankStartsAtTheTop()
    {
        using var picture = Paint(Sized(new TankSpreaderUI { ShowUpText = false, TankCurrent = 75 }));
        // Without the up text, the fill at 75 reaches row 90.
        Assert.True(Near(picture.GetPixel(100, 90), 120, 151, 32));
    }
}
