/*
 * Shows a speed on a dial: the setters store the maximum, the minimum and the current speed, and
 * each calls InvalidateDraw, and Draw then builds the dial from all three. The current speed is
 * not clamped here, so it reaches Dial as given.
 */
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Apresentacao.Graficos.Georeferencing
{
    /// <summary>
    /// A speedometer: a dial from 0 to VelocidadeMaxima, the speeds under VelocidadeMinima in amber,
    /// the needle and the number at the current speed.
    /// </summary>
    public class VelocimetroComponent : SinglePrecisionComponent
    {
        private int velocidadeMaxima, velocidadeMinima;
        private float velocidadeAtual;

        public VelocimetroComponent(ISinglePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        public int VelocidadeMaxima
        {
            get => velocidadeMaxima;
            set
            {
                velocidadeMaxima = value;
                InvalidateDraw();
            }
        }

        public int VelocidadeMinima
        {
            get => velocidadeMinima;
            set
            {
                velocidadeMinima = value;
                InvalidateDraw();
            }
        }

        public void SetVelocidadAtual(float velocidade)
        {
            velocidadeAtual = velocidade;
            InvalidateDraw();
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            // The dial's full range is VelocidadeMaxima, read at each draw, so a change of it
            // rescales the next draw.
            var dial = Dial.Face(screen, VelocidadeMaxima);
            var amber = new Color(255, 190, 0);
            dial.Band(0, VelocidadeMinima, amber);
            dial.Scale();
            dial.Mark(VelocidadeMinima, amber);
            dial.Needle(velocidadeAtual, new Color(255, 80, 0));
            // The format 0 rounds to a whole number, so 42.6 shows as 43.
            dial.Text($"{velocidadeAtual:0}");
        }
    }
}
