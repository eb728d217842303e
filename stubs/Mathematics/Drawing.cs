// Stand-in for the maker's Solribex.Mathematics library: colours and paints.
namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>An ARGB colour, each channel from 0 to 255.</summary>
    public readonly struct Color : IEquatable<Color>
    {
        public Color(int red, int green, int blue) : this(255, red, green, blue)
        {
        }

        public Color(int alpha, int red, int green, int blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public int Alpha { get; }

        public int Red { get; }

        public int Green { get; }

        public int Blue { get; }

        public static bool operator ==(Color left, Color right) =>
            left.Alpha == right.Alpha && left.Red == right.Red && left.Green == right.Green && left.Blue == right.Blue;

        public static bool operator !=(Color left, Color right) => !(left == right);

        public bool Equals(Color other) => this == other;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Alpha, Red, Green, Blue);

        public override string ToString() => $"#{Alpha:X2}{Red:X2}{Green:X2}{Blue:X2}";
    }

    /// <summary>How a shape or text is painted: its colour, stroke width, fill or stroke and text size.</summary>
    public class Paint
    {
        public Paint(Color color, float strokeWidth = 1, bool isStroke = false, float textSize = 12)
        {
            Color = color;
            StrokeWidth = strokeWidth;
            IsStroke = isStroke;
            TextSize = textSize;
        }

        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        /// <summary>True to draw the outline only, false to fill.</summary>
        public bool IsStroke { get; set; }

        public float TextSize { get; set; }
    }
}
