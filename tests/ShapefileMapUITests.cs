/*
 * Loads shape maps into the shapefile view, fits them with Centralize and checks pixels, each load
 * adding a layer in its own colour. The shapes below span 0.02 degrees each way, so the fit gives
 * 9,000 pixels a degree with the middle of the span at (100, 100).
 */
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

// Centralize fits the loaded shapes into 180 of 200 pixels.
public class ShapefileMapUITests
{
    /// <summary>
    /// A single point at latitude -22 and the given longitude.
    /// </summary>
    private static ShapeMap PointAt(double longitude) => new(new PointShape(new Point2D(longitude, -22)));

    [Fact]
    public void DrawsThePointThePolylineAndThePolygonOfAShapeMapOnATransparentView()
    {
        var map = Sized(new ShapefileMapUI());
        map.LoadShapefile(new ShapeMap(
            new PointShape(new Point2D(-47, -22)),
            new PolyLineShape(new PolyLine2D(new Point2D(-47.01, -22.01), new Point2D(-46.99, -22.01))),
            new PolygonShape(new Polygon2D(new Point2D(-47.01, -21.99), new Point2D(-47.005, -21.99),
                new Point2D(-47.005, -21.995), new Point2D(-47.01, -21.995)))));
        map.Centralize();

        using var bitmap = Paint(map);
        // The point at (-47, -22), the middle of the span, lands on the centre.
        Assert.True(Near(bitmap.GetPixel(100, 100), 230, 60, 60));
        // The polyline along latitude -22.01, the bottom of the span, lies on row 190 from x 10 to
        // 190.
        Assert.True(Near(bitmap.GetPixel(150, 190), 230, 60, 60));
        // The polygon covers x and y from 10 to 55, and its fill is partly transparent.
        Assert.True(Near(bitmap.GetPixel(30, 30), 230, 60, 60));
        Assert.InRange(bitmap.GetPixel(30, 30).Alpha, 1, 254);
        // Outside every shape the view stays fully transparent.
        Assert.Equal(0, bitmap.GetPixel(150, 50).Alpha);
    }

    [Fact]
    public void EachLoadAddsALayerOfItsOwnColourAndEachCallRepaintsTheView()
    {
        var map = Sized(new ShapefileMapUI());
        map.LoadShapefile(PointAt(-47.01));
        map.LoadShapefile(PointAt(-46.99));
        map.Centralize();
        using (var both = Paint(map))
        {
            Assert.True(Near(both.GetPixel(10, 100), 230, 60, 60));
            // The second layer's point shows in blue at the opposite edge.
            Assert.True(Near(both.GetPixel(190, 100), 40, 140, 240));
        }

        int repaints = 0;
        map.SurfaceInvalidated += (_, _) => repaints++;
        map.ZoomOut();
        using (var zoomed = Paint(map))
            Assert.True(Near(zoomed.GetPixel(40, 100), 230, 60, 60));
        map.Clear();
        using (var cleared = Paint(map))
            Assert.Equal(0, cleared.GetPixel(40, 100).Alpha);
        // Subscribed after the loads, the counter sees ZoomOut and Clear, one repaint each.
        Assert.Equal(2, repaints);
    }
}
