/*
 * Checks GraficoXYUI by painting it and finding its line column by column. Adding to a bound
 * circular buffer must repaint, and Zoom and CentralizeInMediaMode must move the values. A null
 * buffer must clear only its own series. Data and settings given while no GraficoXY is attached
 * must reach one attached later.
 */
using SkiaSharp;
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using static Solribex.Apresentacao.Graficos.Graficos.GraficoXY;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

// At 200 x 200 the plot spans x 60..185 and y 20..160; the centre value sits on row 90.
public class GraficoXYUITests
{
    /// <summary>
    /// A pixel counts as the value line when blue is above 200 and red and green are below 100,
    /// which also admits antialiased shades.
    /// </summary>
    private static bool Blue(SKColor pixel) => pixel.Blue > 200 && pixel.Red < 100 && pixel.Green < 100;

    /// <summary>The highest row of the line in column <paramref name="x"/>, or -1.</summary>
    private static int LineTop(SKBitmap bitmap, int x) =>
        Enumerable.Range(0, bitmap.Height).FirstOrDefault(y => Blue(bitmap.GetPixel(x, y)), -1);

    private static bool Has(SKBitmap bitmap, Func<SKColor, bool> colour) =>
        bitmap.Pixels.Any(colour);

    [Fact]
    public void AddingToTheBoundBufferRepaintsWithTheNewValue()
    {
        // The buffer starts full of zeros, so the line lies on the centre row 90. Adding 10 must
        // raise SurfaceInvalidated, lift column 150 to rows 20..45 and leave column 75 lower, at
        // rows 100..120.
        var values = new CircularBuffer<float>(4) { 0, 0, 0, 0 };
        var chart = Sized(new GraficoXYUI { Width = 4, ValuesToDrawList = values });
        int repaints = 0;
        chart.SurfaceInvalidated += (_, _) => repaints++;
        using (var flat = Paint(chart))
            Assert.InRange(LineTop(flat, 150), 85, 95);

        values.Add(10);
        Assert.True(repaints > 0);
        using var risen = Paint(chart);
        Assert.InRange(LineTop(risen, 150), 20, 45);
        Assert.InRange(LineTop(risen, 75), 100, 120);
    }

    [Fact]
    public void CentringModeAndZoomPlaceTheValues()
    {
        // With 100,100,0,0 and Width 2, column 100 is expected near the bottom of the 20..160
        // plot, at rows 148..158. Zoom 0.5 must lift it to 117..126, and VisibleMedia must bring
        // it back to the centre row.
        var chart = Sized(new GraficoXYUI { Width = 2, ValuesToDrawList = new CircularBuffer<float>(4) { 100, 100, 0, 0 } });
        using (var all = Paint(chart))
            Assert.InRange(LineTop(all, 100), 148, 158);
        chart.Zoom = 0.5f;
        using (var zoomed = Paint(chart))
            Assert.InRange(LineTop(zoomed, 100), 117, 126);

        chart.CentralizeInMediaMode = CentralizeInMediaMode.VisibleMedia;
        using var visible = Paint(chart);
        Assert.InRange(LineTop(visible, 100), 85, 95);
    }

    [Fact]
    public void NullBufferClearsOnlyItsSeries()
    {
        // Point (2,0) of Width 4 lands at x 60 + 125 × 2/4 = 122.5, so column 122. Its y of 0 sits
        // on the centre row 90, which is the red pixel checked after the values are cleared.
        var chart = Sized(new GraficoXYUI
        {
            Width = 4,
            ValuesToDrawList = new CircularBuffer<float>(4) { 0, 5, 0 },
            PointsToDrawList = new CircularBuffer<Point2D>(2) { new(2, 0) }
        });
        bool Red(SKColor pixel) => Near(pixel, 255, 0, 0);
        using (var both = Paint(chart))
            Assert.True(Has(both, Blue) && Has(both, Red));

        chart.ValuesToDrawList = null;
        using (var points = Paint(chart))
            Assert.True(!Has(points, Blue) && Red(points.GetPixel(122, 90)));

        chart.PointsToDrawList = null;
        using var empty = Paint(chart);
        Assert.False(Has(empty, Red));
    }

    [Fact]
    public void AChartBoundLaterIsGivenTheDataAndSettingsAndNoChartIsNoFault()
    {
        var values = new CircularBuffer<float>(4) { 100, 100, 0, 0 };
        var points = new CircularBuffer<Point2D>(2) { new(2, 0) };
        var chart = Sized(new GraficoXYUI { Width = 2, ValuesToDrawList = values, PointsToDrawList = points });
        // With GraficoXY null, Add, Zoom and a new values buffer must all be accepted. The chart
        // bound afterwards must show the zoomed placement of 117..126 and the red points.
        chart.GraficoXY = null;
        values.Add(0);
        points.Add(new(1, 0));
        chart.Zoom = 0.5f;
        chart.ValuesToDrawList = values = new CircularBuffer<float>(4) { 100, 100, 0, 0 };

        chart.GraficoXY = new GraficoXY(new Drawing.Engine.SkiaSharp.Screens.SinglePrecision.SkiaSinglePrecisionScreenFactory(), "X", "Y", 2500f, true);
        using var replayed = Paint(chart);
        Assert.InRange(LineTop(replayed, 100), 117, 126);
        Assert.Contains(replayed.Pixels, pixel => Near(pixel, 255, 0, 0));
    }
}
