using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Apresentacao.Graficos.Relatorio.Strategies
{
    /// <summary>A legend strategy: its ranges in ascending order and the colour it gives a reading.</summary>
    public abstract class LegendWithPaint
    {
        protected LegendWithPaint(IEnumerable<Legenda> legendas) => Legendas = legendas.ToList();

        /// <summary>The ranges, each with a count of zero: the histograms count into copies.</summary>
        public IReadOnlyList<Legenda> Legendas { get; }

        /// <summary>
        /// The range holding the reading, from its Minimo up to its Maximo (the last range includes its
        /// Maximo), or -1 when the reading falls outside every range.
        /// </summary>
        public int IndexOf(float leitura)
        {
            for (int i = 0; i < Legendas.Count; i++)
                if (leitura >= Legendas[i].Minimo &&
                    (leitura < Legendas[i].Maximo || i == Legendas.Count - 1 && leitura == Legendas[i].Maximo))
                    return i;
            return -1;
        }

        /// <summary>The colour of the reading's range; a reading outside them takes the colour of the nearer end.</summary>
        public Color GetColor(float leitura)
        {
            int index = IndexOf(leitura);
            if (index >= 0)
                return Legendas[index].Cor;
            return leitura < Legendas[0].Minimo ? Legendas[0].Cor : Legendas[^1].Cor;
        }
    }
}
