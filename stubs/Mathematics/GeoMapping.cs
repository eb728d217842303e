// Stand-in for the maker's Solribex.Mathematics library: shape maps (X is longitude, Y latitude, in degrees).
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Mathematics.Model.GeoMapping
{
    /// <summary>The shapes of one map, as a shapefile holds them.</summary>
    public class ShapeMap
    {
        public ShapeMap(params Shape[] shapes) => Shapes = new List<Shape>(shapes);

        public IList<Shape> Shapes { get; }
    }

    public abstract class Shape
    {
    }

    public class PointShape : Shape
    {
        public PointShape(Point2D point) => Point = point;

        public Point2D Point { get; }
    }

    public class PolyLineShape : Shape
    {
        public PolyLineShape(params PolyLine2D[] polyLines) => PolyLines = polyLines;

        public IReadOnlyList<PolyLine2D> PolyLines { get; }
    }

    public class PolygonShape : Shape
    {
        public PolygonShape(params Polygon2D[] polygons) => Polygons = polygons;

        public IReadOnlyList<Polygon2D> Polygons { get; }
    }
}
