using Solribex.Drawing.Application.Screens.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>The shapefile map of a bound shape map: its control clears, loads and centres it.</summary>
    public class StaticShapefileMap : ShapefileMap
    {
        public StaticShapefileMap(IDoublePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }
    }
}
