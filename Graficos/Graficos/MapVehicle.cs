using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Pixel = Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D;
using Rectangle2D = Solribex.Mathematics.Model.Geometry.SinglePrecision.Rectangle2D;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// The vehicle on the map: a symbol of fixed pixel size, drawn once into an image, at its position
    /// and heading, and its implement bar, as wide as the implement in metres, behind it.
    /// </summary>
    public class MapVehicle
    {
        private const int SymbolSize = 32;
        private static readonly Color Body = new(255, 200, 0);
        private static readonly Color Outline = new(255, 255, 255);

        private readonly IImageFactory imageFactory;
        private ImageWrapper symbol;
        private double implementWidth;
        private Color[] sections = [];

        internal MapVehicle(IImageFactory imageFactory) => this.imageFactory = imageFactory;

        public Point2D Position { get; private set; }

        /// <summary>Degrees clockwise from north.</summary>
        internal double Heading { get; set; }

        public void SetPosition(Point2D position) => Position = position;

        /// <param name="width">The implement's width, in metres.</param>
        public void ConfigureImplement(double width, int sectionsAmount, Color color)
        {
            implementWidth = width;
            sections = Enumerable.Repeat(color, sectionsAmount).ToArray();
        }

        internal void Draw(IDoublePrecisionScreen screen)
        {
            Pixel at = screen.View.ToScreen(Position);
            // The heading and the implement's width as the view shows them, rotated or tilted.
            (float scale, float heading) = screen.View.Local(Position, Heading);
            float width = (float)implementWidth * scale;

            ISinglePrecisionScreen pixels = screen.Pixels;
            VehicleSymbol.DrawImplement(pixels, at, heading, SymbolSize * 0.6f, width, SymbolSize / 4f, sections, Outline);
            symbol ??= imageFactory.CreateImage(SymbolSize, SymbolSize,
                image => VehicleSymbol.Draw(image, new Pixel(SymbolSize / 2f, SymbolSize / 2f), 0, SymbolSize * 0.9f, Body, Outline));
            pixels.Save();
            pixels.Translate(at.X, at.Y);
            pixels.Rotate(heading);
            pixels.DrawImage(symbol, new Rectangle2D(-SymbolSize / 2f, -SymbolSize / 2f, SymbolSize, SymbolSize));
            pixels.Restore();
        }
    }
}
