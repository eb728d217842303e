using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Drawing;
using MauiColor = Microsoft.Maui.Graphics.Color;

namespace Solribex.Apresentacao.Graficos.Relatorio.Strategies
{
    /// <summary>
    /// Equal ranges from <c>min</c> to <c>max</c>, coloured in steps from <c>from</c> at the lowest range
    /// to <c>to</c> at the highest.
    /// </summary>
    public class LegendaAscendingCustomStrategy : LegendWithPaint
    {
        private const int Faixas = 5;

        public LegendaAscendingCustomStrategy(MauiColor from, MauiColor to, float min, float max)
            : base(Enumerable.Range(0, Faixas).Select(i => new Legenda(
                min + (max - min) * i / Faixas,
                min + (max - min) * (i + 1) / Faixas,
                Mix(from.ToVColor(), to.ToVColor(), i / (float)(Faixas - 1)))))
        {
        }

        private static Color Mix(Color from, Color to, float t)
        {
            int Channel(int a, int b) => (int)Math.Round(a + (b - a) * t);
            return new Color(Channel(from.Alpha, to.Alpha), Channel(from.Red, to.Red), Channel(from.Green, to.Green),
                Channel(from.Blue, to.Blue));
        }
    }
}
