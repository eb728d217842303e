/*
 * Wraps one BigArrowWheel drawing in a MAUI control, using a write-through pattern with an added
 * background color and compass text settings. Each setter returns early when the getter already
 * matches; otherwise it stores the value in the wheel, invalidates the surface and raises
 * PropertyChanged with its own name. Angles are exchanged as float degrees over ArcDegree, and
 * colors through ToVColor and ToXFColor.
 */
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
namespace Solribex.Apresentacao.Graficos.Maui
{
    public class BigArrowWheelUI : MauiComponent
    {
        /// <summary>
        /// Single drawing instance, created with a single-precision Skia screen factory; the
        /// control holds no other state of its own.
        /// </summary>
        private readonly BigArrowWheel bigArrowWheel;

        public BigArrowWheelUI() : base(false)
        {
            bigArrowWheel = new BigArrowWheel(new SkiaSinglePrecisionScreenFactory());
        }

        public float Distance
        {
            get => bigArrowWheel.Distance;
            set
            {
                // A NaN Distance never equals itself, so assigning NaN always writes, redraws and
                // notifies, even when NaN is already stored.
                if (Distance == value)
                    return;
                bigArrowWheel.Distance = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(Distance));
            }
        }

        public float Roll
        {
            // Roll reads the wheel's Heading and narrows its value to float.
            get => (float)bigArrowWheel.Heading.Value;
            set
            {
                if (Roll == value)
                    return;
                // Example: assigning 270f while Heading is 45 stores new ArcDegree(270),
                // invalidates the surface and raises PropertyChanged for Roll.
                bigArrowWheel.Heading = new ArcDegree(value);
                InvalidateSurface();
                OnPropertyChanged(nameof(Roll));
            }
        }

        public Microsoft.Maui.Graphics.Color BackColorArrow
        {
            // BackColorArrow is backed by the wheel's BackColor member; the public and inner names
            // differ.
            get => bigArrowWheel.BackColor.ToXFColor();
            set
            {
                // object.Equals treats two nulls as equal, so setting null over null returns early
                // without a redraw.
                if (Equals(BackColorArrow, value))
                    return;
                bigArrowWheel.BackColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(BackColorArrow));
            }
        }

        public Microsoft.Maui.Graphics.Color ArrowContourColor
        {
            get => bigArrowWheel.ArrowContourColor.ToXFColor();
            set
            {
                if (Equals(ArrowContourColor, value))
                    return;
                bigArrowWheel.ArrowContourColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ArrowContourColor));
            }
        }

        public float ArrowContourSize
        {
            get => bigArrowWheel.ArrowContourSize;
            set
            {
                if (ArrowContourSize == value)
                    return;
                // Contour size is forwarded as given; zero or negative widths are not rejected
                // here.
                bigArrowWheel.ArrowContourSize = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(ArrowContourSize));
            }
        }

        public Microsoft.Maui.Graphics.Color ArrowColor
        {
            get => bigArrowWheel.ArrowColor.ToXFColor();
            set
            {
                if (Equals(ArrowColor, value))
                    return;
                bigArrowWheel.ArrowColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ArrowColor));
            }
        }

        public Microsoft.Maui.Graphics.Color GaugeContourColor
        {
            get => bigArrowWheel.GaugeContourColor.ToXFColor();
            set
            {
                if (Equals(GaugeContourColor, value))
                    return;
                bigArrowWheel.GaugeContourColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(GaugeContourColor));
            }
        }

        public float GaugeContourSize
        {
            get => bigArrowWheel.GaugeContourSize;
            set
            {
                if (GaugeContourSize == value)
                    return;
                bigArrowWheel.GaugeContourSize = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(GaugeContourSize));
            }
        }

        public Microsoft.Maui.Graphics.Color GaugeColor
        {
            get => bigArrowWheel.GaugeColor.ToXFColor();
            set
            {
                if (Equals(GaugeColor, value))
                    return;
                bigArrowWheel.GaugeColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(GaugeColor));
            }
        }

        public Microsoft.Maui.Graphics.Color TextColor
        {
            get => bigArrowWheel.TextColor.ToXFColor();
            set
            {
                if (Equals(TextColor, value))
                    return;
                bigArrowWheel.TextColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public float TextSize
        {
            get => bigArrowWheel.TextSize;
            set
            {
                // Equal sizes return before the write, so repeated assignments of the same value
                // cause no redraw.
                if (TextSize == value)
                    return;
                bigArrowWheel.TextSize = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(TextSize));
            }
        }

        public Microsoft.Maui.Graphics.Color CompassTextColor
        {
            get => bigArrowWheel.CompassTextColor.ToXFColor();
            set
            {
                if (Equals(CompassTextColor, value))
                    return;
                // Compass text color is a separate setting from TextColor, so changing one leaves
                // the other untouched.
                bigArrowWheel.CompassTextColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(CompassTextColor));
            }
        }

        public float CompassTextSize
        {
            get => bigArrowWheel.CompassTextSize;
            set
            {
                if (CompassTextSize == value)
                    return;
                // Compass text size is independent of TextSize and is likewise forwarded without a
                // range check.
                bigArrowWheel.CompassTextSize = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(CompassTextSize));
            }
        }

        /// <summary>
        /// Exposes the BigArrowWheel to the MauiComponent base through this override.
        /// </summary>
        protected override Component BareComponent => bigArrowWheel;
    }
}
