/*
 * Wraps one ArrowWheel drawing in a MAUI control whose properties mirror the wheel's settings.
 * Each setter checks the current getter, returns early when the value is unchanged, writes through
 * to the wheel, invalidates the surface and then raises PropertyChanged. Sizes and distance pass
 * as plain floats, the angle as ArcDegree degrees, and colors through ToVColor and ToXFColor.
 */
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
namespace Solribex.Apresentacao.Graficos.Maui
{
    public class ArrowWheelUI : MauiComponent
    {
        /// <summary>
        /// Built once with a single-precision Skia screen factory and never replaced; every
        /// property reads and writes it directly.
        /// </summary>
        private readonly ArrowWheel arrowWheel;

        public ArrowWheelUI() : base(false)
        {
            arrowWheel = new ArrowWheel(new SkiaSinglePrecisionScreenFactory());
        }

        public float Distance
        {
            get => arrowWheel.Distance;
            set
            {
                // Distance is forwarded without a range check, so zero or negative values reach
                // the wheel unchanged.
                if (Distance == value)
                    return;
                arrowWheel.Distance = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(Distance));
            }
        }

        public float Roll
        {
            // Roll is backed by the wheel's Heading, converted between float degrees and ArcDegree
            // in each direction.
            get => (float)arrowWheel.Heading.Value;
            set
            {
                // Example: with Heading at 90, assigning 90f returns here; assigning 180f stores
                // new ArcDegree(180), requests a redraw and notifies under the name Roll, not
                // Heading.
                if (Roll == value)
                    return;
                arrowWheel.Heading = new ArcDegree(value);
                InvalidateSurface();
                OnPropertyChanged(nameof(Roll));
            }
        }

        public Microsoft.Maui.Graphics.Color ArrowContourColor
        {
            get => arrowWheel.ArrowContourColor.ToXFColor();
            set
            {
                // Colors compare with object.Equals, so replacing a color with null counts as a
                // change and proceeds to ToVColor.
                if (Equals(ArrowContourColor, value))
                    return;
                arrowWheel.ArrowContourColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ArrowContourColor));
            }
        }

        public float ArrowContourSize
        {
            get => arrowWheel.ArrowContourSize;
            set
            {
                // Sizes use exact float equality, so values differing only in the last bit still
                // trigger a redraw and a notification.
                if (ArrowContourSize == value)
                    return;
                arrowWheel.ArrowContourSize = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(ArrowContourSize));
            }
        }

        public Microsoft.Maui.Graphics.Color ArrowColor
        {
            get => arrowWheel.ArrowColor.ToXFColor();
            set
            {
                if (Equals(ArrowColor, value))
                    return;
                arrowWheel.ArrowColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ArrowColor));
            }
        }

        public Microsoft.Maui.Graphics.Color GaugeContourColor
        {
            get => arrowWheel.GaugeContourColor.ToXFColor();
            set
            {
                if (Equals(GaugeContourColor, value))
                    return;
                arrowWheel.GaugeContourColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(GaugeContourColor));
            }
        }

        public float GaugeContourSize
        {
            get => arrowWheel.GaugeContourSize;
            set
            {
                if (GaugeContourSize == value)
                    return;
                arrowWheel.GaugeContourSize = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(GaugeContourSize));
            }
        }

        public Microsoft.Maui.Graphics.Color GaugeColor
        {
            get => arrowWheel.GaugeColor.ToXFColor();
            set
            {
                if (Equals(GaugeColor, value))
                    return;
                arrowWheel.GaugeColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(GaugeColor));
            }
        }

        public Microsoft.Maui.Graphics.Color TextColor
        {
            get => arrowWheel.TextColor.ToXFColor();
            set
            {
                if (Equals(TextColor, value))
                    return;
                arrowWheel.TextColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public float TextSize
        {
            get => arrowWheel.TextSize;
            set
            {
                // TextSize is forwarded as given, with no lower bound in this wrapper.
                if (TextSize == value)
                    return;
                arrowWheel.TextSize = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(TextSize));
            }
        }

        /// <summary>
        /// The wrapped wheel reaches the MauiComponent base only through this override.
        /// </summary>
        protected override Component BareComponent => arrowWheel;
    }
}
