using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Apresentacao.Graficos.Georeferencing
{
    /// <summary>
    /// A dial from 0 to 100 percent: the pointer at the percentage, the stretch between the minimum
    /// and the maximum limit in green, the minimum marked in amber and the maximum in red.
    /// </summary>
    public class TachometerComponent : SinglePrecisionComponent
    {
        private float pointer, minLimit, maxLimit;

        public TachometerComponent(ISinglePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        public void SetPointerValor(float percentage)
        {
            pointer = percentage;
            InvalidateDraw();
        }

        public void SetMinLimit(float minLimit)
        {
            this.minLimit = minLimit;
            InvalidateDraw();
        }

        public void SetMaxLimit(float maxLimit)
        {
            this.maxLimit = maxLimit;
            InvalidateDraw();
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            var dial = Dial.Face(screen, 100);
            dial.Band(minLimit, maxLimit, new Color(0, 170, 0));
            dial.Scale();
            dial.Mark(minLimit, new Color(255, 190, 0));
            dial.Mark(maxLimit, new Color(230, 0, 0));
            dial.Needle(pointer, new Color(255, 80, 0));
        }
    }
}
