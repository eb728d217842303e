using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// The map's points, filled circles of a diameter in metres, and its zoom: at zoom 1 the whole
    /// grid fills nine tenths of the view.
    /// </summary>
    public class MapPoints
    {
        private const double ZoomStep = 1.5;

        private readonly double extent;
        private readonly List<(Point2D Center, Paint Paint, double Radius)> points = new();
        private double zoom = 1;

        /// <param name="extent">The width in metres that zoom 1 shows.</param>
        internal MapPoints(double extent) => this.extent = extent;

        public void ZoomIn() => zoom *= ZoomStep;

        public void ZoomOut() => zoom /= ZoomStep;

        public void ResetZoom() => zoom = 1;

        public void ClearPoints() => points.Clear();

        public void AddPoint(Point2D center, Color color, double diameter) => points.Add((center, new Paint(color), diameter / 2));

        /// <summary>Sets the view's scale from the zoom, once the view has its size.</summary>
        internal void ApplyZoom(ScreenView view) => view.Scale = 0.9 * Math.Min(view.Width, view.Height) / extent * zoom;

        internal void Draw(IDoublePrecisionScreen screen)
        {
            foreach (var point in points)
                screen.DrawCircle(point.Center, point.Radius, point.Paint);
        }
    }
}
