using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>
    /// A round dial whose scale runs clockwise over 270°, from 0 at the bottom left to its maximum at
    /// the bottom right, with bands, marks, labels and a needle on it.
    /// </summary>
    internal sealed class Dial
    {
        private const float StartAngle = 135, SweepAngle = 270;
        private static readonly Color Ink = new(240, 240, 240);
        private readonly ISinglePrecisionScreen screen;
        private readonly float maximum;
        private readonly Point2D center;
        private readonly float radius;

        public Dial(ISinglePrecisionScreen screen, Point2D center, float radius, float maximum)
        {
            this.screen = screen;
            this.center = center;
            this.radius = radius;
            this.maximum = maximum;
        }

        /// <summary>A dial filling <paramref name="screen"/>, its empty face drawn.</summary>
        public static Dial Face(ISinglePrecisionScreen screen, float maximum)
        {
            float radius = Math.Min(screen.Width, screen.Height) / 2 * 0.95f;
            var dial = new Dial(screen, new Point2D(screen.Width / 2, screen.Height / 2), radius, maximum);
            screen.DrawCircle(dial.center, radius, new Paint(new Color(30, 30, 30)));
            screen.DrawCircle(dial.center, radius, new Paint(Ink, Math.Max(1, radius * 0.02f), true));
            return dial;
        }

        /// <summary>The angle at a <paramref name="fraction"/> of the scale, held to it: degrees clockwise from three o'clock.</summary>
        public static float AngleAt(float fraction) => StartAngle + SweepAngle * Math.Clamp(fraction, 0, 1);

        /// <summary>The angle of a value, held to the scale.</summary>
        public float AngleOf(float value) => AngleAt(maximum > 0 ? value / maximum : 0);

        public Point2D At(float angle, float distance) => new(
            center.X + distance * MathF.Cos(angle * MathF.PI / 180), center.Y + distance * MathF.Sin(angle * MathF.PI / 180));

        /// <summary>A coloured stretch of the scale from <paramref name="from"/> to <paramref name="to"/>.</summary>
        public void Band(float from, float to, Color color)
        {
            float start = AngleOf(from);
            if (AngleOf(to) > start)
                screen.DrawArc(center, radius * 0.8f, start, AngleOf(to) - start, new Paint(color, radius * 0.08f, true));
        }

        /// <summary>A mark across the scale at <paramref name="value"/>.</summary>
        public void Mark(float value, Color color) =>
            screen.DrawLine(At(AngleOf(value), radius * 0.68f), At(AngleOf(value), radius * 0.92f),
                new Paint(color, Math.Max(2, radius * 0.035f), true));

        /// <summary>Ticks and numbers from 0 to the maximum, ten steps or fewer of 1, 2 or 5 times a power of ten.</summary>
        public void Scale()
        {
            if (maximum <= 0)
                return;
            float step = MathF.Pow(10, MathF.Floor(MathF.Log10(maximum / 10)));
            step *= maximum / step <= 10 ? 1 : maximum / step <= 20 ? 2 : maximum / step <= 50 ? 5 : 10;
            var tick = new Paint(Ink, Math.Max(1, radius * 0.015f), true);
            var text = new Paint(Ink, 1, false, radius * 0.1f);
            for (float value = 0; value <= maximum * 1.0001f; value += step)
            {
                float angle = AngleOf(value);
                screen.DrawLine(At(angle, radius * 0.74f), At(angle, radius * 0.86f), tick);
                screen.DrawText($"{value:0.##}", At(angle, radius * 0.6f), text);
            }
        }

        /// <summary>The needle at <paramref name="value"/>, held to the ends of the scale.</summary>
        public void Needle(float value, Color color)
        {
            float angle = AngleOf(value);
            var paint = new Paint(color);
            screen.DrawPolygon(new[]
            {
                At(angle, radius * 0.88f), At(angle + 90, radius * 0.04f), At(angle + 180, radius * 0.12f), At(angle - 90, radius * 0.04f)
            }, paint);
            screen.DrawCircle(center, radius * 0.07f, paint);
        }

        /// <summary>Writes <paramref name="text"/> in the gap at the bottom of the dial.</summary>
        public void Text(string text) =>
            screen.DrawText(text, new Point2D(center.X, center.Y + radius * 0.6f), new Paint(Ink, 1, false, radius * 0.22f));
    }
}
