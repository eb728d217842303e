using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// Vehicle map, in metres: a grid, points of colour and the vehicle with its implement. Its
    /// control redraws after each change, except after adding or clearing points.
    /// </summary>
    public class Map : DoublePrecisionComponent
    {
        /// <summary>The camera tilt of the perspective view, in degrees.</summary>
        private const double PerspectiveTilt = 55;

        /// <param name="cellSize">The grid's cell size, in metres.</param>
        /// <param name="cellCount">The grid's number of cells across.</param>
        public Map(IDoublePrecisionScreenFactory screenFactory, IImageFactory imageFactory, double cellSize, int cellCount)
            : base(screenFactory)
        {
            Grid = new MapGrid(cellSize, cellCount);
            Points = new MapPoints(cellSize * cellCount);
            Vehicle = new MapVehicle(imageFactory);
        }

        public MapVehicle Vehicle { get; }

        public MapGrid Grid { get; }

        /// <summary>The points, and the zoom of the map.</summary>
        public MapPoints Points { get; }

        /// <summary>Sets the heading, in degrees clockwise from north.</summary>
        public void RotateVehicle(double angle) => Vehicle.Heading = angle;

        public void SwitchToTopView() => View.Tilt = 0;

        public void SwitchToPerspectiveView() => View.Tilt = PerspectiveTilt;

        public void CenterView()
        {
            View.CenterX = Vehicle.Position.X;
            View.CenterY = Vehicle.Position.Y;
        }

        protected override void Draw(IDoublePrecisionScreen screen)
        {
            Points.ApplyZoom(View);
            Grid.Draw(screen);
            Points.Draw(screen);
            Vehicle.Draw(screen);
        }
    }
}
