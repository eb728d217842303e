using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Guide
{
    /// <summary>The shapes of one shape map in world metres (x east, y north), as the guide draws them.</summary>
    public class GeometryData
    {
        private const float PointRadius = 4;

        /// <summary>The colours that shape-map layers take in turn.</summary>
        internal static readonly Color[] LayerColors =
        {
            new(230, 60, 60), new(40, 140, 240), new(40, 190, 70), new(240, 170, 0), new(170, 70, 220), new(0, 190, 190)
        };

        public IList<Point2D> Points { get; } = new List<Point2D>();

        public IList<PolyLine2D> PolyLines { get; } = new List<PolyLine2D>();

        public IList<Polygon2D> Polygons { get; } = new List<Polygon2D>();

        /// <summary>Every vertex of every shape.</summary>
        public IEnumerable<Point2D> AllPoints() =>
            Points.Concat(PolyLines.SelectMany(line => line)).Concat(Polygons.SelectMany(polygon => polygon));

        /// <summary>
        /// Draws the shapes through <paramref name="view"/> in <paramref name="color"/>: polygons filled
        /// see-through and outlined, polylines 2 px wide, points as dots.
        /// </summary>
        internal void Draw(ISinglePrecisionScreen screen, ScreenView view, Color color)
        {
            var fill = new Paint(new Color(90, color.Red, color.Green, color.Blue));
            var line = new Paint(color, 2, true);
            foreach (Polygon2D polygon in Polygons)
            {
                var pixels = polygon.Select(view.ToScreen).ToArray();
                screen.DrawPolygon(pixels, fill);
                screen.DrawPolygon(pixels, line);
            }
            foreach (PolyLine2D polyLine in PolyLines)
                screen.DrawPolyline(polyLine.Select(view.ToScreen), line);
            foreach (Point2D point in Points)
                screen.DrawCircle(view.ToScreen(point), PointRadius, new Paint(color));
        }
    }
}
