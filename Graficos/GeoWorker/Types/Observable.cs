using System.ComponentModel;
using System.Runtime.CompilerServices;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Apresentacao.Graficos.GeoWorker.Types
{
    /// <summary>Raises PropertyChanged under the name of the property that changed.</summary>
    public abstract class Observable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>Stores <paramref name="value"/> and raises its change, unless it is already there.</summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(name);
        }
    }

    /// <summary>Something placed on the map: its position and its heading, in degrees clockwise from north.</summary>
    public abstract class Placed : Observable
    {
        private ArcDegree latitude, longitude, heading;

        public ArcDegree Latitude { get => latitude; set => Set(ref latitude, value); }

        public ArcDegree Longitude { get => longitude; set => Set(ref longitude, value); }

        public ArcDegree Heading { get => heading; set => Set(ref heading, value); }

        public Position2D Position => new(Latitude, Longitude);

        /// <summary>
        /// Moves and turns in one step, so that whoever listens sees the new place whole (setting
        /// Latitude and then Longitude shows a corner in between).
        /// </summary>
        public void MoveTo(Position2D position, ArcDegree heading)
        {
            (latitude, longitude, this.heading) = (position.Latitude, position.Longitude, heading);
            OnPropertyChanged(nameof(Latitude));
            OnPropertyChanged(nameof(Longitude));
            OnPropertyChanged(nameof(Heading));
        }
    }
}
