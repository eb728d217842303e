// Stand-in for the maker's Solribex.Mathematics library: plane angles and lengths.
namespace Solribex.Mathematics.Model.Dimensions.Length
{
    /// <summary>A length in metres.</summary>
    public readonly struct Metre
    {
        public Metre(double value) => Value = value;

        public double Value { get; }

        public override string ToString() => $"{Value} m";
    }
}

namespace Solribex.Mathematics.Model.Dimensions.PlaneAngle
{
    using Solribex.Mathematics.Model.Dimensions.Length;

    /// <summary>An angle in degrees.</summary>
    public readonly struct ArcDegree : IEquatable<ArcDegree>
    {
        /// <summary>Mean radius of the earth, in metres.</summary>
        public const double EarthRadius = 6371000d;

        public ArcDegree(double value) => Value = value;

        public static ArcDegree Zero => new(0);

        public double Value { get; }

        /// <summary>The length of this arc on the earth's surface.</summary>
        public Metre Metre => new(Value * Math.PI / 180d * EarthRadius);

        public static ArcDegree operator -(ArcDegree angle) => new(-angle.Value);

        public static bool operator ==(ArcDegree left, ArcDegree right) => left.Value == right.Value;

        public static bool operator !=(ArcDegree left, ArcDegree right) => !(left == right);

        public bool Equals(ArcDegree other) => this == other;

        public override bool Equals(object obj) => obj is ArcDegree other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => $"{Value}°";
    }
}
