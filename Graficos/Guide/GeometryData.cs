using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Guide
{
    /// <summary>The shapes of one shape map in world metres (x east, y north), as the guide draws them.</summary>
    public class GeometryData
    {
        public IList<Point2D> Points { get; } = new List<Point2D>();

        public IList<PolyLine2D> PolyLines { get; } = new List<PolyLine2D>();

        public IList<Polygon2D> Polygons { get; } = new List<Polygon2D>();

        /// <summary>Every vertex of every shape.</summary>
        public IEnumerable<Point2D> AllPoints() =>
            Points.Concat(PolyLines.SelectMany(line => line)).Concat(Polygons.SelectMany(polygon => polygon));
    }
}
