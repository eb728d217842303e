/*
 * Gives MapaShapeUI a bindable maximum distance in metres, OneWay and 1000 by default. It also
 * adds a change handler that forwards a new selected-vehicle GPS position to MapaComponent, and
 * two protected helpers that add A and B points through that component.
 */
using Microsoft.Maui.Controls;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public partial class MapaShapeUI
    {
        /// <summary>
        /// Like the geometry limit, this binding is OneWay: the control never writes the distance
        /// back to its source.
        /// </summary>
        public static readonly BindableProperty DistanciaMaximaKdTreeEmMetrosProperty = BindableProperty.Create(nameof(DistanciaMaximaKdTreeEmMetros),
        typeof(double),
        typeof(MapaShapeUI),
        1000d,
        BindingMode.OneWay,
        propertyChanged: DistanciaMaximaKdTreeEmMetrosPropertyChanged);

        public double DistanciaMaximaKdTreeEmMetros
        {
            get => (double)GetValue(DistanciaMaximaKdTreeEmMetrosProperty);
            set
            {
                // An equal value returns before SetValue, so neither the change callback nor a
                // notification runs. Doubles compare exactly, and NaN never equals itself, so a
                // NaN always goes through.
                if (DistanciaMaximaKdTreeEmMetros == value) return;
                SetValue(DistanciaMaximaKdTreeEmMetrosProperty, value);
                OnPropertyChanged();
            }
        }

        public static void SelectedVehiclePosicaoGpsPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            // A bindable of another type, or a new value that is null or not a Position2D, is
            // ignored, and nothing reaches MapaComponent.
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            if (newvalue is not Position2D position) return;
            mapaRoteiroShapeUi.MapaComponent.SetSelectedVehiclePosition(position);
        }

        protected void AddPontoA(Position2D position2D)
        {
            MapaComponent.AddPontoA(position2D);
        }

        protected void AddPontoB(Position2D position2D)
        {
            MapaComponent.AddPontoB(position2D);
        }
    }
}
