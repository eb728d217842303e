/*
 * Wraps one AirHorizon drawing in a MAUI control and exposes its settings as properties. Every
 * setter runs the same steps: compare with the current getter, return early if nothing changed,
 * write into the wrapped instance, invalidate the surface so it redraws, then raise
 * PropertyChanged under the property's own name. Angles cross as float degrees and are stored as
 * ArcDegree, while colors cross as MAUI colors through ToVColor and ToXFColor.
 */
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
namespace Solribex.Apresentacao.Graficos.Maui
{
    public class AirHorizonUI : MauiComponent
    {
        /// <summary>
        /// Starting palette passed positionally to the AirHorizon constructor as center, sky,
        /// ground, contour; every instance shares it until a color property is set.
        /// </summary>
        private static readonly Mathematics.Model.Drawing.Color DefaultColorCenter = new(0, 255, 0);
        private static readonly Mathematics.Model.Drawing.Color DefaultColorSky = new(0, 0, 255);
        private static readonly Mathematics.Model.Drawing.Color DefaultColorGround = new(200, 64, 0);
        private static readonly Mathematics.Model.Drawing.Color DefaultColorContour = new(255, 255, 255);
        /// <summary>
        /// The one instance all properties read and write; built in the constructor and never
        /// replaced.
        /// </summary>
        private readonly AirHorizon airHorizon;

        public AirHorizonUI() : base(false)
        {
            // Receives both single- and double-precision Skia screen factories.
            airHorizon = new AirHorizon(
                    new SkiaSinglePrecisionScreenFactory(), new SkiaDoublePrecisionScreenFactory(),
                    DefaultColorCenter, DefaultColorSky, DefaultColorGround, DefaultColorContour
                );
        }

        public float MaxPitch
        {
            // The stored angle is narrowed to float on read, so the setter's test compares against
            // this narrowed reading.
            get => (float)airHorizon.MaxPitch.Value;
            set
            {
                // Example: with MaxPitch at 20, assigning 20 returns here with no redraw or event;
                // assigning 25 stores new ArcDegree(25), invalidates the surface and raises
                // PropertyChanged for MaxPitch.
                if (MaxPitch == value)
                    return;
                airHorizon.MaxPitch = new ArcDegree(value);
                // The write happens before invalidation so the requested redraw sees the new
                // value.
                InvalidateSurface();
                OnPropertyChanged(nameof(MaxPitch));
            }
        }

        public int NumPitchEdge
        {
            get => airHorizon.NumPitchEdge;
            set
            {
                if (NumPitchEdge == value)
                    return;
                // Counts pass through with no range check, so zero or negative values reach
                // AirHorizon as given.
                airHorizon.NumPitchEdge = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(NumPitchEdge));
            }
        }

        public int CountEdge
        {
            get => airHorizon.CountEdge;
            set
            {
                if (CountEdge == value)
                    return;
                airHorizon.CountEdge = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(CountEdge));
            }
        }

        public float Pitch
        {
            get => (float)airHorizon.Pitch.Value;
            set
            {
                // This wrapper applies no clamp of Pitch against MaxPitch.
                if (Pitch == value)
                    return;
                airHorizon.Pitch = new ArcDegree(value);
                InvalidateSurface();
                OnPropertyChanged(nameof(Pitch));
            }
        }

        public float Roll
        {
            get => (float)airHorizon.Roll.Value;
            set
            {
                if (Roll == value)
                    return;
                airHorizon.Roll = new ArcDegree(value);
                InvalidateSurface();
                OnPropertyChanged(nameof(Roll));
            }
        }

        public Boolean ShowPitch
        {
            get => airHorizon.ShowPitch;
            set
            {
                if (ShowPitch == value)
                    return;
                airHorizon.ShowPitch = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(ShowPitch));
            }
        }

        public Boolean ShowRollText
        {
            get => airHorizon.ShowRollText;
            set
            {
                if (ShowRollText == value)
                    return;
                airHorizon.ShowRollText = value;
                InvalidateSurface();
                OnPropertyChanged(nameof(ShowRollText));
            }
        }

        public Microsoft.Maui.Graphics.Color ColorCenter
        {
            get => airHorizon.ColorCenter.ToXFColor();
            set
            {
                // The static object.Equals treats two nulls as equal, so null over null returns
                // early, but null over a color goes on to ToVColor.
                if (Equals(ColorCenter, value))
                    return;
                airHorizon.ColorCenter = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ColorCenter));
            }
        }

        public Microsoft.Maui.Graphics.Color ColorSky
        {
            get => airHorizon.ColorSky.ToXFColor();
            set
            {
                if (Equals(ColorSky, value))
                    return;
                airHorizon.ColorSky = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ColorSky));
            }
        }

        public Microsoft.Maui.Graphics.Color ColorGround
        {
            // Ground is backed by the component's ColorEarth in both getter and setter.
            get => airHorizon.ColorEarth.ToXFColor();
            set
            {
                if (Equals(ColorGround, value))
                    return;
                airHorizon.ColorEarth = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ColorGround));
            }
        }

        public Microsoft.Maui.Graphics.Color ColorContour
        {
            get => airHorizon.ColorContour.ToXFColor();
            set
            {
                if (Equals(ColorContour, value))
                    return;
                airHorizon.ColorContour = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(ColorContour));
            }
        }

        /// <summary>
        /// Exposes the wrapped AirHorizon to the MauiComponent base through this override.
        /// </summary>
        protected override Component BareComponent => airHorizon;
    }
}
