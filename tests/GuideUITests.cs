/*
 * Exercises the single-map GuideUI with telemetry, one ShapeMap and a vehicle expected in green
 * (20,140,40) at a position and compass heading. The vehicle must show only once VehicleVisibility
 * is set and must point along its heading. VehicleOnCenter must centre it with the heading turned
 * up. Centralize with nothing loaded must throw.
 */
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using static Solribex.Apresentacao.Graficos.Tests.MapaUITests;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class GuideUITests
{
    [Fact]
    public void TelemetryShapeMapAndVehicleShowAtTheirPlacesAndHeading()
    {
        var guide = Sized(new GuideUI { BackgroundColor = Colors.White });
        guide.LoadTelemetria();
        // A polygon around the telemetry: the fit centres its box, where the vehicle stands.
        guide.ShapeMap = new ShapeMap(new PolygonShape(new Polygon2D(
            new(-22.6063, 63.9912), new(-22.6053, 63.9912), new(-22.6053, 63.9919), new(-22.6063, 63.9919))));
        // Polygon2D points are X longitude and Y latitude, while Position2D takes latitude first.
        // The vehicle sits at the box centre: (63.9912 + 63.9919)/2 = 63.99155 and (−22.6063 −
        // 22.6053)/2 = −22.6058.
        guide.VehiclePosition = new Position2D(new ArcDegree(63.99155), new ArcDegree(-22.6058));
        guide.VehicleAngleCompas = new ArcDegree(90);
        using (var hidden = Paint(guide))
            Assert.Equal(0, Count(hidden, 20, 140, 40));

        guide.VehicleVisibility = true;
        using var bitmap = Paint(guide);
        Assert.True(Count(bitmap, 255, 128, 0) > 200);
        Assert.True(Near(bitmap.GetPixel(15, 100), 185, 210, 240)); // the plain polygon over white
        Assert.True(Near(bitmap.GetPixel(110, 100), 20, 140, 40));  // the vehicle points east, to the right
        Assert.False(Near(bitmap.GetPixel(100, 88), 20, 140, 40));
    }

    [Fact]
    public void NavigationModeCentresTheVehicleAndTurnsItsHeadingUp()
    {
        var guide = Sized(new GuideUI { BackgroundColor = Colors.White, VehicleVisibility = true });
        // A line running 22 m north of the vehicle.
        guide.ShapeMap = new ShapeMap(new PolyLineShape(new PolyLine2D(new(-22.6058, 63.9915), new(-22.6058, 63.9917))));
        // The line spans 0.0002° of latitude, which ArcDegree.Metre turns into 0.0002 × π/180 ×
        // 6371000 ≈ 22.2 m.
        guide.SetVehiclePositionAndAngle(new Position2D(new ArcDegree(63.9915), new ArcDegree(-22.6058)), new ArcDegree(90));
        guide.VehicleOnCenter = true;

        using var bitmap = Paint(guide);
        Assert.True(Near(bitmap.GetPixel(100, 88), 20, 140, 40));
        // Heading east up, north lies to the left.
        Assert.True(Near(bitmap.GetPixel(50, 100), 0, 90, 200, 30));
        Assert.True(Near(bitmap.GetPixel(100, 50), 255, 255, 255));
    }

    [Fact]
    public void CentralizeWithNothingToCentreOnThrowsButTheBindingIgnoresIt()
    {
        var guide = Sized(new GuideUI());
        // Centralize with no map or telemetry must throw, while setting CentralizeVehicle must
        // not: the test fails if the setter lets the exception out.
        Assert.Throws<InvalidOperationException>(guide.Centralize);
        guide.CentralizeVehicle = true;
    }
}
