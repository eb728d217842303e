using System.Collections.ObjectModel;

namespace Solribex.Apresentacao.Graficos.Relatorio
{
    /// <summary>The readings of one shape; a legend picks one of them by its sensor index.</summary>
    public class Sensors
    {
        public Sensors(Collection<float> valores) => Valores = valores;

        public Collection<float> Valores { get; }
    }
}
