/*
 * Draws an attitude indicator in a single Draw pass, in two coordinate frames. First a frame moved
 * to the centre and turned by the negated Roll holds everything that banks: the earth disc, the
 * sky cut off by the horizon line, the pitch ladder and the roll pointer. After Restore, the fixed
 * parts follow in plain screen coordinates: the rim, the roll ticks, the roll text and the
 * aircraft symbol. PitchToPixels is the one mapping from degrees to pixels, and both the horizon
 * line and the ladder marks use it.
 */
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>
    /// Artificial horizon: sky over ground split by a horizon line that Pitch moves (MaxPitch reaches
    /// the edge) and Roll turns, a pitch ladder, a round contour with roll ticks, the roll angle as
    /// text and the aircraft symbol at the centre.
    /// </summary>
    public class AirHorizon : SinglePrecisionComponent
    {
        /// <summary>
        /// Number of straight segments that approximate the sky's arc, so DrawSky builds 73 points.
        /// </summary>
        private const int ArcSteps = 72;

        /// <summary>
        /// The horizon is drawn in pixels only; the double-precision factory is taken for the
        /// control's signature.
        /// </summary>
        public AirHorizon(ISinglePrecisionScreenFactory singlePrecisionScreenFactory,
            IDoublePrecisionScreenFactory doublePrecisionScreenFactory,
            Color colorCenter, Color colorSky, Color colorEarth, Color colorContour)
            : base(singlePrecisionScreenFactory)
        {
            ColorCenter = colorCenter;
            ColorSky = colorSky;
            ColorEarth = colorEarth;
            ColorContour = colorContour;
        }

        /// <summary>
        /// Sets the pitch that moves the horizon by a full radius. At zero, PitchToPixels returns 0
        /// and the horizon stays centred instead of dividing by zero.
        /// </summary>
        public ArcDegree MaxPitch { get; set; } = new(30);

        /// <summary>
        /// Positive values give a positive offset, which moves the horizon line towards +y in the
        /// rotated frame and enlarges the sky.
        /// </summary>
        public ArcDegree Pitch { get; set; }

        /// <summary>
        /// Applied negated by Rotate, so the horizon turns against the aircraft symbol. It is also
        /// written as whole degrees under the centre.
        /// </summary>
        public ArcDegree Roll { get; set; }

        /// <summary>Marks of the pitch ladder on each side of the horizon.</summary>
        public int NumPitchEdge { get; set; } = 3;

        /// <summary>Roll ticks around the contour.</summary>
        public int CountEdge { get; set; } = 12;

        public bool ShowPitch { get; set; } = true;

        public bool ShowRollText { get; set; } = true;

        public Color ColorCenter { get; set; }

        public Color ColorSky { get; set; }

        public Color ColorEarth { get; set; }

        public Color ColorContour { get; set; }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            // Takes 95% of half the smaller side, so the rim stroke stays on screen; for example,
            // 400 by 300 gives 142.5.
            float radius = Math.Min(screen.Width, screen.Height) / 2 * 0.95f;
            // A zero-size screen draws nothing.
            if (radius <= 0)
                return;
            float centerX = screen.Width / 2, centerY = screen.Height / 2;
            // The offset is linear in Pitch; for example, Pitch 15 with MaxPitch 30 and radius 100
            // gives 50 pixels.
            float offset = PitchToPixels(Pitch.Value, radius);
            // Paint for the rim, the horizon line, the ladder and the ticks: a stroke at least one
            // pixel wide, with its text size set relative to the radius.
            var contour = new Paint(ColorContour, Math.Max(1, radius * 0.02f), true, radius * 0.12f);

            // Everything up to Restore is drawn about the centre and turned by Roll; without
            // Restore the rim, ticks, text and symbol would bank too.
            screen.Save();
            screen.Translate(centerX, centerY);
            screen.Rotate((float)-Roll.Value);
            // The whole disc is painted earth first, and DrawSky then paints over the part on the
            // sky side of the line.
            screen.DrawCircle(new Point2D(0, 0), radius, new Paint(ColorEarth));
            DrawSky(screen, radius, offset);
            // The line is drawn only while it crosses the disc, which also keeps the square root
            // below non-negative.
            if (Math.Abs(offset) < radius)
            {
                // Half the chord length at that offset; for example, radius 100 and offset 60 give
                // 80.
                float half = MathF.Sqrt(radius * radius - offset * offset);
                screen.DrawLine(new Point2D(-half, offset), new Point2D(half, offset), contour);
            }
            if (ShowPitch)
                DrawPitchLadder(screen, radius, offset, contour);
            // Roll pointer: turns with the horizon, against the fixed ticks.
            screen.DrawPolygon(new[]
            {
                new Point2D(0, -radius * 0.88f), new Point2D(-radius * 0.06f, -radius * 0.76f),
                new Point2D(radius * 0.06f, -radius * 0.76f)
            }, new Paint(ColorContour));
            screen.Restore();

            // The rim is drawn unrotated and after the sky, so it covers the polygon's edge.
            screen.DrawCircle(new Point2D(centerX, centerY), radius, contour);
            DrawRollTicks(screen, centerX, centerY, radius, contour);
            if (ShowRollText)
                screen.DrawText($"{Roll.Value:0}°", new Point2D(centerX, centerY + radius * 0.7f),
                    new Paint(ColorContour, 1, false, radius * 0.14f));
            // Drawn last, so the symbol stays on top of everything else.
            DrawCenterSymbol(screen, centerX, centerY, radius);
        }

        private float PitchToPixels(double pitch, float radius) =>
            MaxPitch.Value == 0 ? 0 : (float)(pitch / MaxPitch.Value * radius);

        /// <summary>The part of the disc above the horizon line at <paramref name="offset"/>.</summary>
        private void DrawSky(ISinglePrecisionScreen screen, float radius, float offset)
        {
            // With the line at or beyond the top edge, the sky has no area and nothing is drawn.
            if (offset <= -radius)
                return;
            // Start is the angle of the chord's right end (half, offset). When the line is past
            // the bottom edge, start is π/2 and the sweep becomes 2π, a full sky disc.
            double start = offset >= radius
                ? Math.PI / 2
                : Math.Atan2(offset, Math.Sqrt(radius * radius - offset * offset));
            // The angle falls from start to −π − start, the chord's left end, passing −π/2 (the −y
            // side). The polygon closes along the horizon chord. With offset 0 it is a half circle
            // from 0 to −π.
            double sweep = Math.PI + 2 * start;
            var points = new Point2D[ArcSteps + 1];
            for (int i = 0; i <= ArcSteps; i++)
            {
                double angle = start - i * sweep / ArcSteps;
                points[i] = new Point2D((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
            screen.DrawPolygon(points, new Paint(ColorSky));
        }

        private void DrawPitchLadder(ISinglePrecisionScreen screen, float radius, float offset, Paint contour)
        {
            if (NumPitchEdge <= 0)
                return;
            // Degrees between ladder marks; for example, 30 over 3 gives 10°.
            double step = MaxPitch.Value / NumPitchEdge;
            var text = new Paint(ColorContour, 1, false, radius * 0.08f);
            for (int i = -NumPitchEdge; i <= NumPitchEdge; i++)
            {
                if (i == 0)
                    continue;
                // Positive i lies on the sky side of the horizon; for example, with radius 100 and
                // offset 0, i = 1 sits at y = −33.3.
                float y = offset - PitchToPixels(i * step, radius);
                // Even-numbered marks are longer (0.25 of the radius) than odd ones (0.15).
                float half = radius * (i % 2 == 0 ? 0.25f : 0.15f);
                // Skips marks within 5% of the rim and marks whose ends would fall outside the
                // disc.
                if (Math.Abs(y) + radius * 0.05f > radius || half * half + y * y > radius * radius)
                    continue;
                screen.DrawLine(new Point2D(-half, y), new Point2D(half, y), contour);
                // The label is the absolute angle, so marks on both sides read positive, and it
                // sits just right of the mark.
                screen.DrawText($"{Math.Abs(i * step):0}", new Point2D(half + radius * 0.08f, y), text);
            }
        }

        private void DrawRollTicks(ISinglePrecisionScreen screen, float centerX, float centerY, float radius, Paint contour)
        {
            // With CountEdge at zero or below, the loop never runs, so the division is never
            // reached.
            for (int i = 0; i < CountEdge; i++)
            {
                // Tick 0 is at −π/2, straight up, and the rest follow at equal steps; for example,
                // 12 ticks are 30° apart. The ticks run from the rim to 90% of the radius.
                double angle = -Math.PI / 2 + i * 2 * Math.PI / CountEdge;
                float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
                screen.DrawLine(new Point2D(centerX + cos * radius, centerY + sin * radius),
                    new Point2D(centerX + cos * radius * 0.9f, centerY + sin * radius * 0.9f), contour);
            }
        }

        private void DrawCenterSymbol(ISinglePrecisionScreen screen, float centerX, float centerY, float radius)
        {
            var wing = new Paint(ColorCenter, Math.Max(2, radius * 0.04f), true);
            // The wings run from 0.15 to 0.45 of the radius on each side, with a gap where the V
            // joins them.
            screen.DrawLine(new Point2D(centerX - radius * 0.45f, centerY), new Point2D(centerX - radius * 0.15f, centerY), wing);
            screen.DrawLine(new Point2D(centerX + radius * 0.15f, centerY), new Point2D(centerX + radius * 0.45f, centerY), wing);
            // The V dips a tenth of the radius towards +y between the inner wing ends.
            screen.DrawPolyline(new[]
            {
                new Point2D(centerX - radius * 0.15f, centerY), new Point2D(centerX, centerY + radius * 0.1f),
                new Point2D(centerX + radius * 0.15f, centerY)
            }, wing);
            screen.DrawCircle(new Point2D(centerX, centerY), radius * 0.03f, new Paint(ColorCenter));
        }
    }
}
