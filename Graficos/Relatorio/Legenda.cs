using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Apresentacao.Graficos.Relatorio
{
    /// <summary>One range of a legend: the readings from Minimo to Maximo, their colour and how many shapes fall in it.</summary>
    public class Legenda
    {
        public Legenda(float minimo, float maximo, Color cor)
        {
            Minimo = minimo;
            Maximo = maximo;
            Cor = cor;
        }

        public float Minimo { get; }

        public float Maximo { get; }

        public Color Cor { get; }

        public int Quantidade { get; set; }
    }
}
