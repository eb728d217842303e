/*
 * Paints the grid, point and vehicle map on a 200 by 200 bitmap and checks single pixel colours,
 * so each expected coordinate comes from the 0.9 pixel a metre scale around the centre (100, 100).
 * Zoom, reset, centring and the perspective switch are checked by painting again after each call.
 */
using SkiaSharp;
using Solribex.Apresentacao.Graficos.Maui;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

// The grid is 40 cells of 5 m: at the first zoom it fills 180 of 200 pixels, 0.9 pixel a metre.
public class MapUITests
{
    /// <summary>
    /// Paints a fresh bitmap on every call and disposes of it, so each check sees the map as it
    /// stands after the latest call.
    /// </summary>
    private static bool ColourAt(MapUI map, int x, int y, int red, int green, int blue)
    {
        using var bitmap = Paint(map);
        return Near(bitmap.GetPixel(x, y), red, green, blue);
    }

    [Fact]
    public void DrawsTheGridThePointsAndTheVehicleWithItsImplementBehindIt()
    {
        var map = Sized(new MapUI());
        map.GridColor = new SKColor(0, 255, 0);
        map.SetVehiclePosition(0, -50, 90);
        map.ConfigureImplement(40, 4, new SKColor(0, 0, 255));
        map.AddPoint(new Point(50, 50), new SKColor(255, 0, 0), 10);

        using var bitmap = Paint(map);
        // The first grid line east of the centre is one 5 m cell, 4.5 pixels, away: 100 + 4.5
        // gives column 104.
        Assert.True(Near(bitmap.GetPixel(104, 30), 0, 255, 0));
        // The point at (50, 50) lands 45 pixels right of and above the centre, at (145, 55), since
        // y grows downward.
        Assert.True(Near(bitmap.GetPixel(145, 55), 255, 0, 0));
        // The vehicle at (0, -50) is 45 pixels below the centre, at (100, 145), in its
        // yellow-orange.
        Assert.True(Near(bitmap.GetPixel(100, 145), 255, 200, 0));
        // Heading east, the 36-pixel bar lies west of the vehicle, across it.
        Assert.True(Near(bitmap.GetPixel(76, 131), 0, 0, 255));
        Assert.True(Near(bitmap.GetPixel(76, 158), 0, 0, 255));
        Assert.False(Near(bitmap.GetPixel(124, 140), 0, 0, 255));
    }

    [Fact]
    public void ZoomScalesAroundTheCentreAndResetZoomRestoresIt()
    {
        var map = Sized(new MapUI());
        map.AddPoint(new Point(50, 0), new SKColor(255, 0, 0), 10);

        map.ZoomIn();
        // After ZoomIn the point 50 m east sits 67 pixels from the centre instead of 45, about 1.5
        // times the first scale.
        Assert.True(ColourAt(map, 167, 100, 255, 0, 0));
        Assert.False(ColourAt(map, 145, 100, 255, 0, 0));
        map.ResetZoom();
        Assert.True(ColourAt(map, 145, 100, 255, 0, 0));
        map.ZoomOut();
        // ZoomOut from the reset scale brings it to 30 pixels, two thirds of 45.
        Assert.True(ColourAt(map, 130, 100, 255, 0, 0));
    }

    [Fact]
    public void CenterViewPutsTheVehicleInTheMiddleAndPerspectiveBringsTheFarSideCloser()
    {
        var map = Sized(new MapUI());
        map.SetVehiclePosition(50, 50, 0);
        map.AddPoint(new Point(50, 90), new SKColor(255, 0, 0), 10);
        map.CenterView();
        Assert.True(ColourAt(map, 100, 100, 255, 200, 0));
        // The point 40 m north of the centred vehicle is 36 pixels above it: y 100 - 36 = 64.
        Assert.True(ColourAt(map, 100, 64, 255, 0, 0));

        map.SwitchToPerspectiveView();
        // In perspective the same point is only 19 pixels above the centre, at y 81.
        Assert.True(ColourAt(map, 100, 81, 255, 0, 0));
        Assert.False(ColourAt(map, 100, 64, 255, 0, 0));
        map.SwitchToTopView();
        Assert.True(ColourAt(map, 100, 64, 255, 0, 0));
    }
}
