/*
 * Paints an AirHorizonUI and samples single pixels to check where level flight, roll and pitch put
 * the dividing line. Pure blue (0,0,255) is read as sky and (200,64,0) as ground.
 */
using Solribex.Apresentacao.Graficos.Maui;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class AirHorizonUITests
{
    [Fact]
    public void LevelFlightShowsSkyAboveAndGroundBelowAndRollTurnsThem()
    {
        var horizon = Sized(new AirHorizonUI());
        using (var level = Paint(horizon))
        {
            Assert.True(Near(level.GetPixel(150, 50), 0, 0, 255));
            Assert.True(Near(level.GetPixel(150, 150), 200, 64, 0));
        }

        // With Roll at 90 the split is expected to stand upright, so at row 70 the left pixel
        // reads sky and the right pixel reads ground.
        horizon.Roll = 90;
        using var rolled = Paint(horizon);
        Assert.True(Near(rolled.GetPixel(50, 70), 0, 0, 255));
        Assert.True(Near(rolled.GetPixel(150, 70), 200, 64, 0));
    }

    [Fact]
    public void PitchAtMaxPitchMovesTheHorizonToTheEdge()
    {
        // MaxPitch 30 with Pitch 15 is half the maximum, so the line is expected between rows 130
        // and 170. At Pitch 30 even row 180 reads sky.
        var horizon = Sized(new AirHorizonUI { MaxPitch = 30 });
        horizon.Pitch = 15;
        using var half = Paint(horizon);
        Assert.True(Near(half.GetPixel(150, 130), 0, 0, 255));
        Assert.True(Near(half.GetPixel(150, 170), 200, 64, 0));

        horizon.Pitch = 30;
        using var full = Paint(horizon);
        Assert.True(Near(full.GetPixel(100, 180), 0, 0, 255));
    }
}
