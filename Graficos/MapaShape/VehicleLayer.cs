using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Apresentacao.Graficos.MapaShape
{
    /// <summary>A vehicle of the route map and its implement.</summary>
    public class Vehicle
    {
        public Vehicle(float implementWidth, int numberOfSections)
        {
            ImplementWidth = implementWidth;
            NumberOfSections = numberOfSections;
        }

        /// <summary>Metres across the implement.</summary>
        public float ImplementWidth { get; }

        public int NumberOfSections { get; }

        /// <summary>Null until the vehicle is placed; an unplaced vehicle is not drawn.</summary>
        public Position2D Position { get; set; }

        /// <summary>Counter-clockwise: the heading (clockwise from north) negated.</summary>
        public ArcDegree Rotation { get; set; }

        internal double Heading => -Rotation.Value;
    }

    /// <summary>The vehicles of the route map, one of them selected.</summary>
    public class VehicleLayer
    {
        private readonly List<Vehicle> vehicles = new();

        public IReadOnlyList<Vehicle> Vehicles => vehicles;

        /// <summary>-1 when no vehicle is selected.</summary>
        public int SelectedVehicleIndex { get; private set; } = -1;

        public Vehicle SelectedVehicle => Get(-1);

        /// <summary>Adds the vehicle and selects it.</summary>
        public void Add(Vehicle vehicle)
        {
            vehicles.Add(vehicle);
            SelectedVehicleIndex = vehicles.Count - 1;
        }

        /// <summary>An index outside the layer leaves no vehicle selected.</summary>
        public void Select(int index) => SelectedVehicleIndex = index >= 0 && index < vehicles.Count ? index : -1;

        public void Clear()
        {
            vehicles.Clear();
            SelectedVehicleIndex = -1;
        }

        /// <summary>The vehicle at <paramref name="index"/> (-1: the selected one), or null.</summary>
        public Vehicle Get(int index)
        {
            if (index == -1)
                index = SelectedVehicleIndex;
            return index >= 0 && index < vehicles.Count ? vehicles[index] : null;
        }
    }
}
