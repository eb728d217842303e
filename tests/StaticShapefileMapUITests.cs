/*
 * Binds a shape map to the static view and checks that it is drawn fitted and centred, and that
 * assigning another replaces it.
 */
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class StaticShapefileMapUITests
{
    [Fact]
    public void ABoundShapeMapIsDrawnCentredAndANewOneReplacesIt()
    {
        var map = Sized(new StaticShapefileMapUI());
        map.ShapeMap = new ShapeMap(new PointShape(new Point2D(-47.01, -22)), new PointShape(new Point2D(-46.99, -22)));
        using (var points = Paint(map))
            Assert.True(Near(points.GetPixel(10, 100), 230, 60, 60));

        // A vertical line at longitude 10, 0.02 degrees tall, is centred on x 100 and fitted top
        // to bottom, so row 50 falls on it.
        map.ShapeMap = new ShapeMap(new PolyLineShape(new PolyLine2D(new Point2D(10, 0), new Point2D(10, 0.02))));
        using var line = Paint(map);
        Assert.True(Near(line.GetPixel(100, 50), 230, 60, 60));
        // The earlier points are gone: where the first one was is now transparent.
        Assert.Equal(0, line.GetPixel(10, 100).Alpha);
    }
}
