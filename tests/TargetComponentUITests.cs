/*
 * Adds positions to the target view and checks that dots sit in metres from the mean of all
 * positions, that a held centre stays put, that zooming out shrinks the scale, and that adding
 * repaints.
 */
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

// At 200 x 200 a TargetRadius of 2 m puts 50 pixels in a metre around the centre at (100, 100).
public class TargetComponentUITests
{
    /// <summary>A position <paramref name="north"/> and <paramref name="east"/> metres from (0, 0).</summary>
    internal static Position2D At(double north, double east) =>
        new(new ArcDegree(north / ArcDegree.EarthRadius * 180 / Math.PI), new ArcDegree(east / ArcDegree.EarthRadius * 180 / Math.PI));

    /// <summary>
    /// True when the pixel is the pure red of a dot.
    /// </summary>
    internal static bool Dot(SkiaSharp.SKBitmap bitmap, int x, int y) => Near(bitmap.GetPixel(x, y), 255, 0, 0);

    [Fact]
    public void DotsSitInMetresFromTheMeanAndAnAddRepaints()
    {
        var target = Sized(new TargetComponentUI { PointRadius = 4 });
        target.PositionsToDrawList.Add(At(0, -0.5));
        target.PositionsToDrawList.Add(At(0, 0.5));
        using (var two = Paint(target))
            Assert.True(Dot(two, 75, 100) && Dot(two, 125, 100) && !Dot(two, 100, 100));

        int repaints = 0;
        target.SurfaceInvalidated += (_, _) => repaints++;
        target.PositionsToDrawList.Add(At(0.9, 0));
        Assert.True(repaints > 0);
        using var three = Paint(target);
        // With (0.9, 0) added the mean moves 0.3 m north: the new dot is 0.6 m above it, at y 70,
        // and the first two fall 0.3 m below it, at y 115.
        Assert.True(Dot(three, 100, 70) && Dot(three, 75, 115) && !Dot(three, 75, 100));
    }

    [Fact]
    public void HeldCentreStaysAndZoomOutShowsMoreMetres()
    {
        var target = Sized(new TargetComponentUI { PointRadius = 4 });
        target.PositionsToDrawList.Add(At(0, 0.5));
        // Turned off after the first add, so the centre stays on (0, 0.5), the only position so
        // far.
        target.UpdateCenter = false;
        target.PositionsToDrawList.Add(At(0, -0.5));
        using (var held = Paint(target))
            Assert.True(Dot(held, 100, 100) && Dot(held, 50, 100));

        target.ZoomOut();
        using var outer = Paint(target);
        // After ZoomOut the same metre spans 20 pixels.
        Assert.True(Dot(outer, 100, 100) && Dot(outer, 80, 100));
    }
}
