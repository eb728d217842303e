using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>The wheel of <see cref="BigArrowWheel"/> alone: no background, no compass points.</summary>
    public class ArrowWheel : BigArrowWheel
    {
        public ArrowWheel(ISinglePrecisionScreenFactory screenFactory) : base(screenFactory, false)
        {
        }
    }
}
