using System.Collections.ObjectModel;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// A target: NumberOfCircles concentric circles spread evenly out to TargetRadius metres, which
    /// the view shows from the centre to its edge, a cross through the centre and each position as
    /// a dot of PointRadius pixels, placed in metres from the centre. The centre follows the mean of
    /// the positions while UpdateCenter is on.
    /// </summary>
    public class TargetComponent : DoublePrecisionComponent
    {
        private IReadOnlyList<Point2D> points = [];
        private int numberOfCircles;
        private float pointRadius;
        private bool crossVisible;
        private bool updateCenter = true;

        public TargetComponent(IDoublePrecisionScreenFactory screenFactory, float targetRadius, int numberOfCircles,
            float pointRadius, bool crossVisible) : base(screenFactory)
        {
            TargetRadius = targetRadius;
            this.numberOfCircles = numberOfCircles;
            this.pointRadius = pointRadius;
            this.crossVisible = crossVisible;
        }

        /// <summary>Metres from the centre to the edge of the view.</summary>
        protected float TargetRadius { get; private set; }

        /// <summary>The centre of the target, in metres.</summary>
        protected Point2D Center { get; private set; }

        public void SetTargetRadius(float targetRadius)
        {
            TargetRadius = targetRadius;
            InvalidateDraw();
        }

        /// <summary>The control's TargetRadius: the same radius as <see cref="SetTargetRadius"/>.</summary>
        public void SetRadius(float radius) => SetTargetRadius(radius);

        public virtual void SetNumberOfCircles(int numberOfCircles)
        {
            this.numberOfCircles = numberOfCircles;
            InvalidateDraw();
        }

        public void SetPointRadius(float pointRadius) => SetPointRadius(pointRadius, true);

        public void SetPointRadius(float pointRadius, bool redraw)
        {
            this.pointRadius = pointRadius;
            if (redraw)
                InvalidateDraw();
        }

        public void SetCrossVisible(bool crossVisible)
        {
            this.crossVisible = crossVisible;
            InvalidateDraw();
        }

        /// <summary>True: the centre follows the mean of the positions; false: it stays where it is.</summary>
        public void UpdateCenter(bool updateCenter)
        {
            this.updateCenter = updateCenter;
            CenterOnMean();
            InvalidateDraw();
        }

        /// <summary>Draws the positions of the list; null clears them.</summary>
        public virtual void SetAndDrawPositionList(ObservableCollection<Position2D> positions)
        {
            points = positions?.Select(position => position.ToMetres()).ToList() ?? [];
            CenterOnMean();
            InvalidateDraw();
        }

        private void CenterOnMean()
        {
            if (updateCenter && points.Count > 0)
                Center = new Point2D(points.Average(point => point.X), points.Average(point => point.Y));
        }

        /// <summary>The points, in metres, that get a dot.</summary>
        protected virtual IEnumerable<Point2D> PointsToDraw(IReadOnlyList<Point2D> points) => points;

        protected override void Draw(IDoublePrecisionScreen screen)
        {
            float half = Math.Min(screen.Width, screen.Height) / 2;
            if (half <= 0 || TargetRadius <= 0)
                return;
            View.CenterX = Center.X;
            View.CenterY = Center.Y;
            View.Scale = half / TargetRadius;
            screen.DrawCircle(Center, TargetRadius, new Paint(new Color(255, 255, 255)));
            var ring = new Paint(new Color(90, 90, 90), 1, true);
            var label = new Paint(ring.Color, 1, false, 10);
            for (int i = 1; i <= numberOfCircles; i++)
            {
                double radius = (double)TargetRadius * i / numberOfCircles;
                screen.DrawCircle(Center, radius, ring);
                var at = View.ToScreen(Center.X + radius, Center.Y);
                screen.Pixels.DrawText($"{radius:0.##} m", new(at.X - 2, at.Y - 8), label, TextAlign.Right);
            }
            if (crossVisible)
            {
                var cross = new Paint(new Color(150, 150, 150), 1, true);
                screen.DrawLine(new(Center.X - TargetRadius, Center.Y), new(Center.X + TargetRadius, Center.Y), cross);
                screen.DrawLine(new(Center.X, Center.Y - TargetRadius), new(Center.X, Center.Y + TargetRadius), cross);
            }
            var dot = new Paint(new Color(255, 0, 0));
            foreach (Point2D point in PointsToDraw(points))
                screen.Pixels.DrawCircle(View.ToScreen(point), pointRadius, dot);
        }
    }
}
