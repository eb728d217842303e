using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// The map's grid: square cells whose lines lie on whole multiples of the cell size, as many
    /// across as set, around the centre of the view.
    /// </summary>
    public class MapGrid
    {
        private readonly double cellSize;
        private readonly int cellCount;

        internal MapGrid(double cellSize, int cellCount)
        {
            this.cellSize = cellSize;
            this.cellCount = cellCount;
        }

        public Color GridColor { get; set; } = new(70, 70, 70);

        internal void Draw(IDoublePrecisionScreen screen)
        {
            double left = (Math.Round(screen.View.CenterX / cellSize) - cellCount / 2) * cellSize;
            double bottom = (Math.Round(screen.View.CenterY / cellSize) - cellCount / 2) * cellSize;
            double size = cellCount * cellSize;
            var paint = new Paint(GridColor);
            for (int i = 0; i <= cellCount; i++)
            {
                double x = left + i * cellSize, y = bottom + i * cellSize;
                screen.DrawLine(new Point2D(x, bottom), new Point2D(x, bottom + size), paint);
                screen.DrawLine(new Point2D(left, y), new Point2D(left + size, y), paint);
            }
        }
    }
}
