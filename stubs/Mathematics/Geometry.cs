// Stand-in for the maker's Solribex.Mathematics library: points, lines, polygons, rectangles and vectors.
using System.Collections;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>A point in world units (metres or degrees).</summary>
    public readonly record struct Point2D(double X, double Y);

    /// <summary>An open line through its points, in order.</summary>
    public class PolyLine2D : IEnumerable<Point2D>
    {
        private readonly Point2D[] points;

        public PolyLine2D(params Point2D[] points) => this.points = points;

        public IEnumerator<Point2D> GetEnumerator() => ((IEnumerable<Point2D>)points).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A closed polygon through its points, in order.</summary>
    public class Polygon2D : PolyLine2D
    {
        public Polygon2D(params Point2D[] points) : base(points)
        {
        }
    }
}

namespace Solribex.Mathematics.Model.Geometry.SinglePrecision
{
    /// <summary>A point in pixels.</summary>
    public readonly record struct Point2D(float X, float Y);

    /// <summary>A rectangle in pixels, from its top left corner.</summary>
    public readonly record struct Rectangle2D(float Left, float Top, float Width, float Height)
    {
        public bool Contains(Point2D point) =>
            point.X >= Left && point.X <= Left + Width && point.Y >= Top && point.Y <= Top + Height;
    }
}

namespace Solribex.Mathematics.Model.Algebra.SinglePrecision
{
    /// <summary>A displacement in pixels.</summary>
    public readonly record struct Vector2D(float X, float Y);
}
