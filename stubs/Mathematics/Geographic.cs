// Stand-in for the maker's Solribex.Mathematics library: geographic positions, lines and polygons.
using System.Collections;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>A position on the earth, by latitude and longitude.</summary>
    public sealed class Position2D : IEquatable<Position2D>
    {
        public Position2D(ArcDegree latitude, ArcDegree longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public static Position2D Zero { get; } = new(ArcDegree.Zero, ArcDegree.Zero);

        public ArcDegree Latitude { get; }

        public ArcDegree Longitude { get; }

        public bool Equals(Position2D other) => other is not null && Latitude == other.Latitude && Longitude == other.Longitude;

        public override bool Equals(object obj) => Equals(obj as Position2D);

        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);

        public override string ToString() => $"({Latitude}, {Longitude})";
    }

    /// <summary>An open line on the earth through its positions.</summary>
    public class GeoPolyLine2D : IEnumerable<Position2D>
    {
        private readonly Position2D[] positions;

        public GeoPolyLine2D(params Position2D[] positions) => this.positions = positions;

        public IEnumerator<Position2D> GetEnumerator() => ((IEnumerable<Position2D>)positions).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A closed polygon on the earth through its positions.</summary>
    public class GeoPolygon2D : GeoPolyLine2D
    {
        public GeoPolygon2D(params Position2D[] positions) : base(positions)
        {
        }
    }
}
