/*
 * Draws a scale bar centred on the screen, with its length in metres above it. Draw places the bar
 * and its label from the pixel sizes set and draws the bar through ScaleBar. It then converts the
 * bar's two end pixels to world points through the view and labels the distance between them.
 */
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// Scale bar: a bar ScaleWidth pixels long and ScaleHeight high, cut into alternating black and
    /// white segments, under a label at FontSize with the metres that it spans on the screen's view.
    /// </summary>
    public class ScaleComponent : DoublePrecisionComponent
    {
        private static readonly Color Dark = new(0, 0, 0);

        private float fontSize;
        private float scaleWidth;
        private float scaleHeight;

        public ScaleComponent(IDoublePrecisionScreenFactory doublePrecisionScreenFactory,
            float fontSize, float scaleWidth, float scaleHeight)
            : base(doublePrecisionScreenFactory)
        {
            this.fontSize = fontSize;
            this.scaleWidth = scaleWidth;
            this.scaleHeight = scaleHeight;
        }

        public void SetFontSize(float value)
        {
            fontSize = value;
            InvalidateDraw();
        }

        public void SetScaleWidth(float value)
        {
            scaleWidth = value;
            InvalidateDraw();
        }

        public void SetScaleHeight(float value)
        {
            scaleHeight = value;
            InvalidateDraw();
        }

        protected override void Draw(IDoublePrecisionScreen screen)
        {
            // A zero or negative bar size draws nothing at all, label included.
            if (scaleWidth <= 0 || scaleHeight <= 0)
                return;
            ISinglePrecisionScreen pixels = screen.Pixels;
            float left = (screen.Width - scaleWidth) / 2;
            // The label takes 1.4 font heights above the bar, and the pair is centred vertically;
            // for example, with height 100, font 10 and bar 6, top is (100 - 14 - 6) / 2 = 40 and
            // the bar starts at 54.
            float top = (screen.Height - fontSize * 1.4f - scaleHeight) / 2;
            float barTop = top + fontSize * 1.4f;
            ScaleBar.Draw(pixels, new Rectangle2D(left, barTop, scaleWidth, scaleHeight));

            float middle = barTop + scaleHeight / 2;
            // The bar's two ends at its mid height are taken back to world coordinates, and their
            // straight distance is the label, shown to two decimals at most.
            WorldPoint start = screen.View.ToWorld(left, middle), end = screen.View.ToWorld(left + scaleWidth, middle);
            double metres = Math.Sqrt((end.X - start.X) * (end.X - start.X) + (end.Y - start.Y) * (end.Y - start.Y));
            pixels.DrawText($"{metres:0.##} m", new Point2D(screen.Width / 2, top + fontSize * 0.6f),
                new Paint(Dark, 1, false, fontSize));
        }
    }
}
