using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>
    /// Turns geographic positions into the world metres that the maps draw in, as GuideUI measures
    /// them: x is the longitude's arc length, y the latitude's.
    /// </summary>
    internal static class Geo
    {
        public static Point2D ToMetres(this Position2D position) =>
            new(position.Longitude.Metre.Value, position.Latitude.Metre.Value);

        /// <summary>A shape-map point (X longitude, Y latitude, in degrees) in metres.</summary>
        public static Point2D DegreesToMetres(Point2D point) =>
            new(new ArcDegree(point.X).Metre.Value, new ArcDegree(point.Y).Metre.Value);

        /// <summary>The position whose metres are <paramref name="metres"/>.</summary>
        public static Position2D ToPosition(Point2D metres) => new(
            new ArcDegree(metres.Y / ArcDegree.EarthRadius * 180 / Math.PI),
            new ArcDegree(metres.X / ArcDegree.EarthRadius * 180 / Math.PI));
    }
}
