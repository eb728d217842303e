/*
 * Splits a rectangle into four equal segments, fills them dark and light in turn, then outlines
 * the whole bar.
 */
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>The bar of a map scale: alternate black and white quarters, outlined in black.</summary>
    internal static class ScaleBar
    {
        private const int Segments = 4;
        private static readonly Color Dark = new(0, 0, 0);
        private static readonly Color Light = new(255, 255, 255);

        public static void Draw(ISinglePrecisionScreen screen, Rectangle2D bar)
        {
            // For example, a bar 100 pixels wide gives four segments of 25.
            float segment = bar.Width / Segments;
            for (int i = 0; i < Segments; i++)
                screen.DrawRectangle(new Rectangle2D(bar.Left + i * segment, bar.Top, segment, bar.Height),
                    new Paint(i % 2 == 0 ? Dark : Light));
            // The outline is drawn after the fills so it stays on top.
            screen.DrawRectangle(bar, new Paint(Dark, 1, true));
        }
    }
}
