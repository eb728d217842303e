/*
 * Draws a heading gauge in one pass. With the compass flag set, it first fills the whole screen
 * with BackColor, shrinks the wheel's radius to make room for a ring of eight compass labels, and
 * writes them. It then draws the disc and rim, and the arrow in a frame moved to the centre and
 * turned by Heading. The distance text comes after Restore, so it stays upright. The protected
 * constructor lets a subclass leave the compass part out.
 */
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>
    /// Heading gauge: a round wheel with an arrow pointing at Heading (degrees clockwise from the top)
    /// and Distance, in metres, written under the centre; the wheel stands on a BackColor background
    /// with the compass points written around it. <see cref="ArrowWheel"/> is the same wheel alone.
    /// </summary>
    public class BigArrowWheel : SinglePrecisionComponent
    {
        /// <summary>
        /// Eight labels 45° apart; index 0 sits at angle 0, straight above the centre.
        /// </summary>
        private static readonly string[] CompassPoints = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        /// <summary>
        /// Set only by the constructors and read in Draw to decide on the background and labels.
        /// </summary>
        private readonly bool compass;

        public BigArrowWheel(ISinglePrecisionScreenFactory screenFactory) : this(screenFactory, true)
        {
        }

        /// <summary>Without <paramref name="compass"/> neither the background nor the compass points are drawn.</summary>
        protected BigArrowWheel(ISinglePrecisionScreenFactory screenFactory, bool compass) : base(screenFactory) =>
            this.compass = compass;

        public float Distance { get; set; }

        public ArcDegree Heading { get; set; }

        public Color BackColor { get; set; } = new(20, 20, 20);

        public Color GaugeColor { get; set; } = new(60, 60, 60);

        public Color GaugeContourColor { get; set; } = new(220, 220, 220);

        public float GaugeContourSize { get; set; } = 4;

        public Color ArrowColor { get; set; } = new(0, 200, 0);

        public Color ArrowContourColor { get; set; } = new(255, 255, 255);

        public float ArrowContourSize { get; set; } = 2;

        public Color TextColor { get; set; } = new(255, 255, 255);

        public float TextSize { get; set; } = 20;

        public Color CompassTextColor { get; set; } = new(255, 255, 255);

        public float CompassTextSize { get; set; } = 18;

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            var center = new Point2D(screen.Width / 2, screen.Height / 2);
            // The radius is the smaller half side less the rim width. For example, a 300 by 200
            // screen with rim 4 gives 96, and the compass ring takes another 27 (18 × 1.5),
            // leaving 69.
            float radius = Math.Min(center.X, center.Y) - GaugeContourSize;
            if (compass)
            {
                screen.DrawRectangle(new Rectangle2D(0, 0, screen.Width, screen.Height), new Paint(BackColor));
                radius -= CompassTextSize * 1.5f;
                var text = new Paint(CompassTextColor, 1, false, CompassTextSize);
                for (int i = 0; i < CompassPoints.Length; i++)
                {
                    double angle = i * 2 * Math.PI / CompassPoints.Length;
                    // Labels sit just outside the rim; with the numbers above that is 69 + 2 +
                    // 14.4 = 85.4.
                    float distance = radius + GaugeContourSize / 2 + CompassTextSize * 0.8f;
                    // The sine goes to x and the negated cosine to y, so angle 0 is above the
                    // centre and π/2 to its right.
                    screen.DrawText(CompassPoints[i], new Point2D(center.X + distance * (float)Math.Sin(angle),
                        center.Y - distance * (float)Math.Cos(angle)), text);
                }
            }
            // A small screen or large text can leave no room; then only the background and labels
            // are drawn.
            if (radius <= 0)
                return;
            screen.DrawCircle(center, radius, new Paint(GaugeColor));
            if (GaugeContourSize > 0)
                screen.DrawCircle(center, radius, new Paint(GaugeContourColor, GaugeContourSize, true));

            // The arrow points towards −y around the origin: tip at 0.62 of the radius, head 2.6
            // half-widths wide, shaft down to 0.55. It is therefore straight up at Heading 0.
            float half = radius * 0.12f;
            var arrow = new[]
            {
                new Point2D(0, -radius * 0.62f), new Point2D(half * 2.6f, -radius * 0.1f), new Point2D(half, -radius * 0.1f),
                new Point2D(half, radius * 0.55f), new Point2D(-half, radius * 0.55f), new Point2D(-half, -radius * 0.1f),
                new Point2D(-half * 2.6f, -radius * 0.1f)
            };
            // Save and Restore confine the rotation to the arrow's two polygons.
            screen.Save();
            screen.Translate(center.X, center.Y);
            screen.Rotate((float)Heading.Value);
            screen.DrawPolygon(arrow, new Paint(ArrowColor));
            if (ArrowContourSize > 0)
                screen.DrawPolygon(arrow, new Paint(ArrowContourColor, ArrowContourSize, true));
            screen.Restore();
            // One decimal place; for example, 12.345 shows as "12.3 m".
            screen.DrawText($"{Distance:0.0} m", new Point2D(center.X, center.Y + radius * 0.78f),
                new Paint(TextColor, 1, false, TextSize));
        }
    }
}
