/*
 * Plots a series of floats as a line and a set of points as dots on a chart with fixed margins.
 * The setters copy buffers into arrays or store settings, and each calls InvalidateDraw. Draw then
 * derives everything from that state at each redraw: which values fall in the window, the Y
 * midline and scale, and the mapping from step and value to pixels.
 */
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// An XY chart: axes with their labels, the values as a line (one per x step, the newest Width
    /// of them) and the points as dots at their x step and value. Y is fitted to what is shown,
    /// scaled by Zoom and centred on the mean that the centring mode names.
    /// </summary>
    public class GraficoXY : SinglePrecisionComponent
    {
        public enum CentralizeInMediaMode
        {
            /// <summary>The mean of every value and point held.</summary>
            AllMedia,

            /// <summary>The mean of the values and points shown.</summary>
            VisibleMedia
        }

        /// <summary>
        /// Pixel margins around the plot area; the Y labels sit in the left margin and the X labels
        /// in the bottom one.
        /// </summary>
        private const float Left = 60, Right = 15, Top = 20, Bottom = 40;
        private static readonly Color Black = new(0, 0, 0);
        private readonly bool centralizePoints;
        private string xAxisLabel;
        private string yAxisLabel;
        private float width;
        private float zoom = 1;
        private CentralizeInMediaMode centralizeMode = CentralizeInMediaMode.AllMedia;
        private float[] values = [];
        private Point2D[] points = [];

        /// <param name="width">How many x steps the chart spans.</param>
        /// <param name="centralizePoints">Centre Y on the mean of the centring mode; false: on zero.</param>
        public GraficoXY(ISinglePrecisionScreenFactory screenFactory, string xAxisLabel, string yAxisLabel,
            float width, bool centralizePoints) : base(screenFactory)
        {
            this.xAxisLabel = xAxisLabel;
            this.yAxisLabel = yAxisLabel;
            this.width = width;
            this.centralizePoints = centralizePoints;
        }

        /// <summary>Draws the buffer's values as the line; null clears it.</summary>
        public void SetAndDrawValuesList(CircularBuffer<float> valuesList)
        {
            // The buffer is copied to an array, oldest first, so later Adds to the buffer do not
            // show until this is called again.
            values = valuesList?.ToArray() ?? [];
            InvalidateDraw();
        }

        /// <summary>Draws the buffer's points as dots; null clears them.</summary>
        public void SetAndDrawPointsList(CircularBuffer<Point2D> pointsList)
        {
            points = pointsList?.ToArray() ?? [];
            InvalidateDraw();
        }

        public void SetZoom(float zoom)
        {
            this.zoom = zoom;
            InvalidateDraw();
        }

        public void SetWidth(float width)
        {
            this.width = width;
            InvalidateDraw();
        }

        public void SetXAxisLabel(string label)
        {
            xAxisLabel = label;
            InvalidateDraw();
        }

        public void SetYAxisLabel(string label)
        {
            yAxisLabel = label;
            InvalidateDraw();
        }

        public void SetCentralizePointsMode(CentralizeInMediaMode mode)
        {
            centralizeMode = mode;
            InvalidateDraw();
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            float plotWidth = screen.Width - Left - Right, plotHeight = screen.Height - Top - Bottom;
            if (plotWidth <= 0 || plotHeight <= 0)
                return;
            // Width is truncated to whole steps, at least 1, so 0 or 0.5 still gives a one-step
            // chart and no division by zero in At.
            int steps = Math.Max((int)width, 1);
            // Skip with a negative count skips nothing, so with fewer values than steps all are
            // shown; with 10 values and 4 steps, only the last 4 are shown.
            float[] shown = values.Skip(values.Length - steps).ToArray();
            Point2D[] shownPoints = points.Where(point => point.X >= 0 && point.X <= steps).ToArray();
            float[] shownY = shown.Concat(shownPoints.Select(point => point.Y)).ToArray();
            float[] centred = centralizeMode == CentralizeInMediaMode.AllMedia
                ? values.Concat(points.Select(point => point.Y)).ToArray()
                : shownY;
            float middle = centralizePoints && centred.Length > 0 ? centred.Average() : 0;
            // reach is the largest distance of a shown Y from the midline, and 0 when nothing is
            // shown; for example, midline 5 with shown values 2 and 9 gives 4.
            float reach = shownY.Select(y => Math.Abs(y - middle)).DefaultIfEmpty().Max();
            float centreY = Top + plotHeight / 2;
            // The farthest shown value lands at nine tenths of the half height, zoom 2 doubles
            // that, and At clamps any overflow to the plot. With a plot 200 high and reach 4,
            // scale is 100 * 0.9 / 4 = 22.5 pixels per unit.
            float scale = plotHeight / 2 * 0.9f / (reach > 0 ? reach : 1) * zoom;
            float bottom = Top + plotHeight;
            Point2D At(float step, float value) => new(Left + step * plotWidth / steps,
                Math.Clamp(centreY - (value - middle) * scale, Top, bottom));

            screen.DrawRectangle(new Rectangle2D(0, 0, screen.Width, screen.Height), new Paint(new Color(255, 255, 255)));
            screen.DrawLine(new Point2D(Left, centreY), new Point2D(Left + plotWidth, centreY), new Paint(new Color(200, 200, 200)));
            var axis = new Paint(Black, 1, true);
            screen.DrawLine(new Point2D(Left, Top), new Point2D(Left, bottom), axis);
            screen.DrawLine(new Point2D(Left, bottom), new Point2D(Left + plotWidth, bottom), axis);
            var text = new Paint(Black, 1, false, 12);
            // The labels show the values at the plot's top and bottom edges by undoing the scale:
            // with scale 22.5 and half height 100, that is about 4.44 either side of the midline.
            float halfRange = plotHeight / 2 / scale;
            screen.DrawText($"{middle + halfRange:0.##}", new Point2D(Left - 4, Top), text, TextAlign.Right);
            screen.DrawText($"{middle:0.##}", new Point2D(Left - 4, centreY), text, TextAlign.Right);
            screen.DrawText($"{middle - halfRange:0.##}", new Point2D(Left - 4, bottom), text, TextAlign.Right);
            screen.DrawText("0", new Point2D(Left, bottom + 10), text);
            screen.DrawText($"{steps}", new Point2D(Left + plotWidth, bottom + 10), text, TextAlign.Right);
            screen.DrawText(xAxisLabel, new Point2D(Left + plotWidth / 2, bottom + 26), text);
            // The Y label is drawn rotated a quarter turn around a point in the left margin; Save
            // and Restore keep that transform from reaching the lines drawn after it.
            screen.Save();
            screen.Translate(12, centreY);
            screen.Rotate(-90);
            screen.DrawText(yAxisLabel, new Point2D(0, 0), text);
            screen.Restore();

            var line = new Paint(new Color(0, 0, 255), 2, true);
            // A single value gives a polyline of only one point, so a dot is drawn for it as well.
            if (shown.Length == 1)
                screen.DrawCircle(At(0, shown[0]), 2, new Paint(line.Color));
            screen.DrawPolyline(shown.Select((value, step) => At(step, value)), line);
            var dot = new Paint(new Color(255, 0, 0));
            foreach (Point2D point in shownPoints)
                screen.DrawCircle(At(point.X, point.Y), 3, dot);
        }
    }
}
