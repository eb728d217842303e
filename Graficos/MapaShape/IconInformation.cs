using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Apresentacao.Graficos.MapaShape
{
    /// <summary>An icon of the route map: a disc of <see cref="Color"/> with a short <see cref="Text"/>, centred on <see cref="Position"/>.</summary>
    public class IconInformation
    {
        public IconInformation(Position2D position, Color color, string text)
        {
            Position = position;
            Color = color;
            Text = text;
        }

        public Position2D Position { get; }

        public Color Color { get; }

        public string Text { get; }
    }
}
