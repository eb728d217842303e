using Solribex.Mathematics.Model.GeoMapping;

namespace Solribex.Apresentacao.Graficos.GeoWorker.Types
{
    /// <summary>
    /// A shape on the map. Its coordinates (X longitude, Y latitude, in degrees) are taken from its
    /// position and turned by its heading; at position and heading zero they are where they say.
    /// </summary>
    public class ShapeGraph : Placed
    {
        private string name;
        private ShapeMap shape;

        /// <summary>What the shape list calls it.</summary>
        public string Name { get => name; set => Set(ref name, value); }

        public ShapeMap Shape { get => shape; set => Set(ref shape, value); }
    }
}
