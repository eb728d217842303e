using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>
    /// The vehicle and implement symbols that the maps draw, in pixels. Headings are in degrees,
    /// clockwise from the top of the screen.
    /// </summary>
    internal static class VehicleSymbol
    {
        /// <summary>An arrow-shaped body <paramref name="length"/> pixels long, centred on <paramref name="position"/>.</summary>
        public static void Draw(ISinglePrecisionScreen screen, Point2D position, float heading, float length, Color body, Color outline)
        {
            float half = length / 2;
            var shape = new[]
            {
                new Point2D(0, -half), new Point2D(half * 0.6f, half * 0.2f), new Point2D(half * 0.45f, half),
                new Point2D(-half * 0.45f, half), new Point2D(-half * 0.6f, half * 0.2f)
            };
            screen.Save();
            screen.Translate(position.X, position.Y);
            screen.Rotate(heading);
            screen.DrawPolygon(shape, new Paint(body));
            screen.DrawPolygon(shape, new Paint(outline, Math.Max(1, length * 0.05f), true));
            screen.Restore();
        }

        /// <summary>
        /// A bar <paramref name="width"/> pixels across and <paramref name="depth"/> deep, its front edge
        /// <paramref name="behind"/> pixels behind <paramref name="position"/>, cut into one section per colour.
        /// </summary>
        public static void DrawImplement(ISinglePrecisionScreen screen, Point2D position, float heading, float behind,
            float width, float depth, IReadOnlyList<Color> sectionColors, Color outline)
        {
            if (sectionColors.Count == 0)
                return;
            float section = width / sectionColors.Count;
            var edge = new Paint(outline, Math.Max(1, depth * 0.1f), true);
            screen.Save();
            screen.Translate(position.X, position.Y);
            screen.Rotate(heading);
            screen.DrawLine(new Point2D(0, 0), new Point2D(0, behind), edge);
            for (int i = 0; i < sectionColors.Count; i++)
            {
                var rectangle = new Rectangle2D(-width / 2 + i * section, behind, section, depth);
                screen.DrawRectangle(rectangle, new Paint(sectionColors[i]));
                screen.DrawRectangle(rectangle, edge);
            }
            screen.Restore();
        }
    }
}
