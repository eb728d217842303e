/*
 * Drives a DashboardUI through taps and property changes, then paints it and samples pixels. A tap
 * must toggle a button, pass the new state to its command and raise SurfaceInvalidated once.
 * Gauges must switch colour exactly at their thresholds, and the needle must follow Rpm relative
 * to MaxRpm.
 */
using Solribex.Apresentacao.Graficos.Maui;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class DashboardUITests
{
    [Fact]
    public void TapOnAButtonTogglesItAndExecutesItsCommandWithTheNewState()
    {
        // 400 by 400: the 800 by 480 design is drawn at half size, 80 pixels down.
        var dashboard = Sized(new DashboardUI(), 400, 400);
        var lowBeam = new List<object>();
        var highBeam = new List<object>();
        dashboard.LowBeamCommand = new Command(lowBeam.Add);
        dashboard.HighBeamCommand = new Command(highBeam.Add);
        int repaints = 0;
        dashboard.SurfaceInvalidated += (_, _) => repaints++;
        using (var released = Paint(dashboard))
            Assert.True(Near(released.GetPixel(96, 281), 55, 55, 55));

        // By the mapping in the comment above (x doubled, y less 80 then doubled), the tap
        // (112,297) is design point (224,434) and the sampled pixel (96,281) is design (192,402).
        dashboard.Touch(112, 297);
        Assert.Equal(new object[] { true }, lowBeam);
        Assert.Equal(1, repaints);
        using (var pressed = Paint(dashboard))
            Assert.True(Near(pressed.GetPixel(96, 281), 25, 25, 25));

        // The second tap on the same spot releases low beam and sends false. The tap at (87,197),
        // design (174,234), must reach no command, so high beam stays empty.
        dashboard.Touch(112, 297);
        dashboard.Touch(87, 197);
        Assert.Equal(new object[] { true, false }, lowBeam);
        Assert.Empty(highBeam);
    }

    [Fact]
    public void GaugesTakeTheWarningColourAtTheirThresholds()
    {
        var dashboard = Sized(new DashboardUI(), 800, 480);
        // A fuel level of 20 and a temperature of 80 must give the warning colours. One step past
        // each, 21 and 79, must give back the normal green and blue.
        dashboard.FuelLevel = 20;
        dashboard.Temperature = 80;
        using (var warning = Paint(dashboard))
        {
            Assert.True(Near(warning.GetPixel(360, 290), 255, 170, 0));
            Assert.True(Near(warning.GetPixel(440, 290), 230, 40, 40));
        }

        dashboard.FuelLevel = 21;
        dashboard.Temperature = 79;
        using var normal = Paint(dashboard);
        Assert.True(Near(normal.GetPixel(360, 290), 40, 210, 80));
        Assert.True(Near(normal.GetPixel(440, 290), 60, 140, 255));
    }

    [Fact]
    public void NeedlePointsAtTheValueOfItsMaximum()
    {
        var dashboard = Sized(new DashboardUI(), 800, 480);
        dashboard.Rpm = 15;
        using (var half = Paint(dashboard))
            Assert.True(Near(half.GetPixel(175, 150), 255, 60, 30));

        // With Rpm still 15, raising MaxRpm to 60 must take the needle off (175,150) and point it
        // at (95,202).
        dashboard.MaxRpm = 60;
        using var quarter = Paint(dashboard);
        Assert.True(Near(quarter.GetPixel(175, 150), 0, 0, 0));
        Assert.True(Near(quarter.GetPixel(95, 202), 255, 60, 30));
    }
}
