/*
 * Drives the route map's vehicle list, view modes and touch-based shape editing, then paints it
 * and checks pixels at 15 pixels a metre. Positions are built from metre offsets, so an expected
 * pixel is 100 plus 15 times the east offset across, and 100 minus 15 times the north offset down.
 */
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

// At the default zoom of 15 pixels per metre the 200 x 200 map shows metre (0, 0) at pixel (100, 100).
public class MapaShapeUITests
{
    /// <summary>
    /// Turns metre offsets into degrees on a sphere of ArcDegree.EarthRadius; the north offset goes
    /// in first, the east one second.
    /// </summary>
    private static Position2D At(double east, double north) =>
        new(new ArcDegree(north / ArcDegree.EarthRadius * 180 / Math.PI), new ArcDegree(east / ArcDegree.EarthRadius * 180 / Math.PI));

    /// <summary>A route map of an app's own, which counts its vehicles as the base class does.</summary>
    private sealed class RouteMap : MapaShapeUI
    {
        /// <summary>
        /// Exposes the base class's protected vehicle counter so a test can see where numbering
        /// restarts.
        /// </summary>
        public int LastVehicleIndex => CurrentVehiclesIndex;
    }

    [Fact]
    public void VehiclesAreDrawnWhereTheyAreAndSelectingOneUpdatesTheBoundHeadingAndPosition()
    {
        var map = Sized(new RouteMap());
        // A first paint before any vehicle exists; the counter then catches only the invalidations
        // raised by the calls that follow.
        Paint(map).Dispose();
        int repaints = 0;
        map.SurfaceInvalidated += (_, _) => repaints++;
        // With InvalidateDrawBoolean off, adding and moving vehicles raises no SurfaceInvalidated,
        // which the count of 0 checks.
        map.InvalidateDrawBoolean = false;
        map.AddVehicle(3, 2);
        map.AddVehicle(3, 2);
        map.SetVehiclePositionAndHeading(At(-4, 0), new ArcDegree(30), 0);
        map.SetVehiclePositionAndHeading(At(4, 0), new ArcDegree(90), 1);
        Assert.Equal(0, repaints);
        Assert.Equal(1, map.SelectedVehicleIndex);

        map.SelectedVehicleIndex = 0;
        Assert.Equal(At(-4, 0), map.SelectedVehiclePosicaoGps);
        Assert.Equal(new ArcDegree(30), map.SelectedVehicleGpsHeading);
        using var bitmap = Paint(map);
        // Vehicle 0, 4 m west, is at 100 - 60 = 40 in the selected orange; vehicle 1, 4 m east at
        // x 160, keeps the grey-blue of an unselected one.
        Assert.True(Near(bitmap.GetPixel(40, 100), 255, 140, 0));
        Assert.True(Near(bitmap.GetPixel(160, 100), 90, 110, 140));

        map.ClearAllPrimitivesAndVehicles();
        map.AddVehicle(3, 2);
        // Clearing resets the counter, so the next vehicle gets index 0 again.
        Assert.Equal(0, map.LastVehicleIndex);
    }

    [Fact]
    public void NavigationModeTurnsTheMapWithTheSelectedVehicleAndCompassModeTurnsTheVehicle()
    {
        var map = Sized(new MapaShapeUI());
        map.AddVehicle(3, 2);
        map.SetSelectedVehiclePositionAndHeading(At(2, 0), new ArcDegree(90));
        map.PontoA = At(2, 4);
        using (var compass = Paint(map))
        {
            // Heading east, the vehicle 2 m east of the origin is at x 130 and its orange reaches
            // x 155; point A, 4 m north of it, is at (130, 40).
            Assert.True(Near(compass.GetPixel(155, 100), 255, 140, 0));
            Assert.True(Near(compass.GetPixel(130, 40), 0, 150, 0));
        }

        map.NavigationMode = true;
        using var navigation = Paint(map);
        // In navigation mode the view turns with the heading: the vehicle's orange shows at (100,
        // 75), and A, 4 m to its left, is 60 pixels left of the centre.
        Assert.True(Near(navigation.GetPixel(100, 75), 255, 140, 0));
        Assert.True(Near(navigation.GetPixel(40, 100), 0, 150, 0));

        // After VistaAerea, A ends up 38 pixels from the vehicle where it was 60, about 9.5 pixels
        // a metre.
        map.VistaAerea();
        map.NavigationMode = true;
        using var again = Paint(map);
        // Turned again: A, 4 m north of the vehicle that heads east, is to its left at the overhead view's scale.
        Assert.True(Near(again.GetPixel(62, 100), 0, 150, 0));
    }

    [Fact]
    public void TappedShapesAreKeptOnlyWithSaveChangesAndTheNearestWithinTheLimitsAreDrawn()
    {
        var map = Sized(new MapaShapeUI());
        Paint(map).Dispose();
        map.EditLayer = true;
        // Each call taps the four corners of a 40 pixel square, 40 / 15 or about 2.7 m a side,
        // while point editing is on, then ends the shape with or without SaveChanges.
        void Shape(float left, float top, bool save)
        {
            map.EditShape = true;
            map.EditPontos = true;
            map.Touch(left, top);
            map.Touch(left + 40, top);
            map.Touch(left + 40, top + 40);
            map.Touch(left, top + 40);
            map.EditPontos = false;
            map.SaveChanges = save;
            map.EditShape = false;
        }
        Shape(20, 20, true);
        // Not saved, so nothing is drawn around (160, 160).
        Shape(140, 140, false);
        Shape(140, 20, true);
        bool Drawn(SkiaSharp.SKBitmap bitmap, int x, int y) => Near(bitmap.GetPixel(x, y), 179, 199, 220);
        using (var all = Paint(map))
            Assert.True(Drawn(all, 40, 40) && !Drawn(all, 160, 160) && Drawn(all, 160, 40));

        map.AddVehicle(3, 1);
        // The vehicle 4 m west and 4 m south stands at pixel (40, 160): the first square's centre
        // is 8 m north of it, the third's about 11.3 m away.
        map.SetSelectedVehiclePositionAndHeading(At(-4, -4), ArcDegree.Zero);
        map.DistanciaMaximaKdTreeEmMetros = 8;
        // A limit of 8 m keeps the first square and drops the third.
        using (var near = Paint(map))
            Assert.True(Drawn(near, 40, 40) && !Drawn(near, 160, 40));

        map.DistanciaMaximaKdTreeEmMetros = 1000;
        // With distance no longer limiting, a count of 1 keeps only the nearest shape, again the
        // first.
        map.QuantidadeMaximaGeometriasKdTree = 1;
        using var nearest = Paint(map);
        Assert.True(Drawn(nearest, 40, 40) && !Drawn(nearest, 160, 40));
    }
}
