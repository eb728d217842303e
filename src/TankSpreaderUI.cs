/*
 * Exposes a tank drawing component as a .NET MAUI control whose look is set through bindable
 * properties. The constructor builds the wrapped TankSpreader with a Skia single-precision screen
 * factory and fixed defaults, then subscribes to its PropertyChanged event. When a bindable
 * property changes, its callback copies the new value into the wrapped component, converting MAUI
 * colors to the Solribex color type, and then calls InvalidateSurface. In the other direction,
 * TankSpreader_PropertyChanged copies values the component reports into the matching bindable
 * properties, for all but TextSize and TextColor, so bindings can see changes made inside the
 * component. The base class reaches the component through BareComponent.
 */
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Solribex.Apresentacao.Graficos;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Drawing;
using Color = Microsoft.Maui.Graphics.Color;
using SolribexColor = Solribex.Mathematics.Model.Drawing.Color;
using Component = Solribex.Drawing.Presentation.Component;

namespace Solribex.Apresentacao.Graficos.Maui
{
    /// <summary>
    /// Holds one wrapped component for its whole life. Each property below follows the same
    /// pattern: a static BindableProperty, a CLR property that only calls SetValue when the value
    /// differs, and a static callback that forwards the value to the component.
    /// </summary>
    public class TankSpreaderUI : MauiComponent
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced. Every change callback writes into
        /// it, and BareComponent returns it.
        /// </summary>
        private readonly TankSpreader tankSpreader;
        /// <summary>
        /// Three-channel colors used only as constructor arguments, passed in the order up, center,
        /// down.
        /// </summary>
        private static readonly SolribexColor DefaultColorTankUp = new(255, 255, 255);
        private static readonly SolribexColor DefaultColorTankCenter = new(120, 151, 32);
        private static readonly SolribexColor DefaultColorTankDown = new(255, 255, 255);

        /// <summary>
        /// Dark gray, passed to the constructor as the text color.
        /// </summary>
        private static readonly SolribexColor DefaultColorText = new(50, 50, 50);
        /// <summary>
        /// Passing isScrollView: false sets up the base control without a scroll view. The numeric,
        /// text and boolean literals below go straight to the component and are not kept by this
        /// class.
        /// </summary>
        public TankSpreaderUI() : base(isScrollView: false)
        {
            tankSpreader = new TankSpreader(new SkiaSinglePrecisionScreenFactory(), DefaultColorTankUp,
                DefaultColorTankCenter, DefaultColorTankDown, DefaultColorText, 150, "Litros", true, true, 100f, 100f);
            // The subscription is made after the component exists. From then on, whatever the
            // component reports is written into this control's bindable properties through their
            // setters.
            tankSpreader.PropertyChanged += TankSpreader_PropertyChanged;
        }


        /// <summary>
        /// TwoWay is the default binding mode, so a source bound to TankSize also receives sizes
        /// the component reports through TankSpreader_PropertyChanged.
        /// </summary>
        public static BindableProperty TankSizeProperty = BindableProperty.Create(
            nameof(TankSize),
            typeof(float),
            typeof(TankSpreaderUI),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTankSizeChanged);

        public float TankSize
        {
            get => (float)GetValue(TankSizeProperty);
            set
            {
                // The inequality check ends a round trip. If the component echoes back the value a
                // callback just pushed down, the setter sees no change and calls neither SetValue
                // nor OnPropertyChanged.
                if (TankSize != value)
                {
                    SetValue(TankSizeProperty, value);
                    OnPropertyChanged(nameof(TankSize));
                }
            }
        }

        /// <summary>
        /// Runs for every change of TankSizeProperty, whether it comes from the setter, a direct
        /// SetValue or a binding. Callbacks for any other owner type return at once.
        /// </summary>
        private static void OnTankSizeChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            // A new value that is not a float is ignored, and the component keeps its previous
            // size.
            if (newValue is float size)
            {
                control.tankSpreader.TankSize = size;
                control.InvalidateSurface();
            }
        }

        /// <summary>
        /// Same pattern as TankSizeProperty, for the current level shown in the tank.
        /// </summary>
        public static BindableProperty TankCurrentProperty =
            BindableProperty.Create(
                nameof(TankCurrent),
                typeof(float),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTankCurrentChanged);

        public float TankCurrent
        {
            get => (float)GetValue(TankCurrentProperty);
            set
            {
                if (TankCurrent != value)
                {
                    SetValue(TankCurrentProperty, value);
                    OnPropertyChanged(nameof(TankCurrent));
                }
            }
        }

        /// <summary>
        /// Forwards the new current value to the component and redraws. Non-float values leave the
        /// component unchanged.
        /// </summary>
        private static void OnTankCurrentChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is float current)
            {
                control.tankSpreader.TankCurrent = current;
                control.InvalidateSurface();
            }
        }

        /// <summary>
        /// Registered with no explicit default value, so the getter can return null until something
        /// assigns a color.
        /// </summary>
        public static BindableProperty TankColorProperty =
            BindableProperty.Create(
                nameof(TankColor),
                typeof(Color),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTankColorChanged);

        public Color TankColor
        {
            get => (Color)GetValue(TankColorProperty);
            set
            {
                if (!Equals(TankColor, value))
                {
                    SetValue(TankColorProperty, value);
                    OnPropertyChanged(nameof(TankColor));
                }
            }
        }

        /// <summary>
        /// Color here is a reference type. A binding that sets null reaches the type check below
        /// and returns, which leaves the component's previous tank color in place.
        /// </summary>
        private static void OnTankColorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is not Color color)
            {
                return;
            }

            // MAUI channels are floats from 0 to 1. Each one is multiplied by 255 and truncated:
            // 0.5 becomes 127, not 128, and 1.0 becomes 255. The Solribex color is built with
            // alpha first, then red, green and blue.
            control.tankSpreader.TankColor = new SolribexColor(
                (int)(color.Alpha * 255),
                (int)(color.Red * 255),
                (int)(color.Green * 255),
                (int)(color.Blue * 255));
            control.InvalidateSurface();
        }

        /// <summary>
        /// The fourth argument is the default value. Up text is shown unless something sets this to
        /// false.
        /// </summary>
        public static BindableProperty ShowUpTextProperty =
            BindableProperty.Create(
                nameof(ShowUpText),
                typeof(bool),
                typeof(TankSpreaderUI),
                true,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnShowUpTextChanged);

        public bool ShowUpText
        {
            get => (bool)GetValue(ShowUpTextProperty);
            set
            {
                if (ShowUpText != value)
                {
                    SetValue(ShowUpTextProperty, value);
                    OnPropertyChanged(nameof(ShowUpText));
                }
            }
        }

        /// <summary>
        /// Forwards the flag only when the new value is a bool. It then calls InvalidateSurface so
        /// the change is drawn.
        /// </summary>
        private static void OnShowUpTextChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is bool show)
            {
                control.tankSpreader.ShowUpText = show;
                control.InvalidateSurface();
            }
        }


        /// <summary>
        /// Also defaults to true, independently of ShowUpText.
        /// </summary>
        public static BindableProperty ShowDownTextProperty =
            BindableProperty.Create(
                nameof(ShowDownText),
                typeof(bool),
                typeof(TankSpreaderUI),
                true,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnShowDownTextChanged);

        public bool ShowDownText
        {
            get => (bool)GetValue(ShowDownTextProperty);
            set
            {
                if (ShowDownText != value)
                {
                    SetValue(ShowDownTextProperty, value);
                    OnPropertyChanged(nameof(ShowDownText));
                }
            }
        }

        /// <summary>
        /// Same flow as OnShowUpTextChanged, writing to the component's ShowDownText.
        /// </summary>
        private static void OnShowDownTextChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is bool show)
            {
                control.tankSpreader.ShowDownText = show;
                control.InvalidateSurface();
            }
        }


        /// <summary>
        /// Sets only the up text size. TextSizeProperty sets both sizes at once.
        /// </summary>
        public static BindableProperty TextUpSizeProperty =
            BindableProperty.Create(
                nameof(TextUpSize),
                typeof(float),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTextUpSizeChanged);

        public float TextUpSize
        {
            get => (float)GetValue(TextUpSizeProperty);
            set
            {
                if (TextUpSize != value)
                {
                    SetValue(TextUpSizeProperty, value);
                    OnPropertyChanged(nameof(TextUpSize));
                }
            }
        }

        /// <summary>
        /// Writes the size into the component's TextUpSize and calls InvalidateSurface. Non-float
        /// values are ignored.
        /// </summary>
        private static void OnTextUpSizeChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is float size)
            {
                control.tankSpreader.TextUpSize = size;
                control.InvalidateSurface();
            }
        }


        /// <summary>
        /// Counterpart of TextUpSizeProperty for the down text.
        /// </summary>
        public static BindableProperty TextDownSizeProperty =
            BindableProperty.Create(
                nameof(TextDownSize),
                typeof(float),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTextDownSizeChanged);

        public float TextDownSize
        {
            get => (float)GetValue(TextDownSizeProperty);
            set
            {
                if (TextDownSize != value)
                {
                    SetValue(TextDownSizeProperty, value);
                    OnPropertyChanged(nameof(TextDownSize));
                }
            }
        }

        /// <summary>
        /// Writes into the component's TextDownSize. TextUpSize is left untouched.
        /// </summary>
        private static void OnTextDownSizeChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is float size)
            {
                control.tankSpreader.TextDownSize = size;
                control.InvalidateSurface();
            }
        }

        /// <summary>
        /// The default mode is OneWayToSource, so a binding carries this control's value out to its
        /// source rather than reading from it. TankSpreader_PropertyChanged has no branch for
        /// TextSize, so values reported by the component never update it.
        /// </summary>
        public static BindableProperty TextSizeProperty =
            BindableProperty.Create(
                nameof(TextSize),
                typeof(float),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.OneWayToSource,
                propertyChanged: OnTextSizeChanged);

        public float TextSize
        {
            get => (float)GetValue(TextSizeProperty);
            set
            {
                if (TextSize != value)
                {
                    SetValue(TextSizeProperty, value);
                    OnPropertyChanged(nameof(TextSize));
                }
            }
        }

        private static void OnTextSizeChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            // One value drives both text sizes. The TextUpSize and TextDownSize bindable
            // properties are not set here. They only follow if the component reports the new sizes
            // back through TankSpreader_PropertyChanged.
            if (newValue is float size)
            {
                control.tankSpreader.TextDownSize = size;
                control.tankSpreader.TextUpSize = size;
                control.InvalidateSurface();
            }
        }

        /// <summary>
        /// Color of the up part of the tank. Like the other color properties, it has no default, so
        /// it starts as null.
        /// </summary>
        public static BindableProperty TankUpColorProperty =
            BindableProperty.Create(
                nameof(TankUpColor),
                typeof(Color),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTankUpColorChanged);

        public Color TankUpColor
        {
            get => (Color)GetValue(TankUpColorProperty);
            set
            {
                if (!Equals(TankUpColor, value))
                {
                    SetValue(TankUpColorProperty, value);
                    OnPropertyChanged(nameof(TankUpColor));
                }
            }
        }

        /// <summary>
        /// Same null and type guards as OnTankColorChanged. Only a non-null MAUI Color reaches the
        /// component.
        /// </summary>
        private static void OnTankUpColorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is not Color color)
            {
                return;
            }

            // Uses the same truncating conversion as TankColor: a channel of 0.25 gives 63,
            // because 63.75 is cut down.
            control.tankSpreader.TankUpColor = new SolribexColor(
                (int)(color.Alpha * 255),
                (int)(color.Red * 255),
                (int)(color.Green * 255),
                (int)(color.Blue * 255));
            control.InvalidateSurface();
        }

        /// <summary>
        /// Color of the down part of the tank. Bindings are TwoWay by default, as for TankUpColor.
        /// </summary>
        public static BindableProperty TankDownColorProperty =
            BindableProperty.Create(
                nameof(TankDownColor),
                typeof(Color),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTankDownColorChanged);

        public Color TankDownColor
        {
            get => (Color)GetValue(TankDownColorProperty);
            set
            {
                if (!Equals(TankDownColor, value))
                {
                    SetValue(TankDownColorProperty, value);
                    OnPropertyChanged(nameof(TankDownColor));
                }
            }
        }

        private static void OnTankDownColorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is not Color color)
            {
                return;
            }

            // Converts with alpha first and each channel multiplied by 255 and truncated, then
            // redraws.
            control.tankSpreader.TankDownColor = new SolribexColor(
                (int)(color.Alpha * 255),
                (int)(color.Red * 255),
                (int)(color.Green * 255),
                (int)(color.Blue * 255));
            control.InvalidateSurface();
        }

        /// <summary>
        /// The registered name is "TextColor", matching the public property and this field's name,
        /// so XAML and bindings address it as TextColor.
        /// </summary>
        public static BindableProperty TextColorProperty =
            BindableProperty.Create(
                "TextColor",
                typeof(Color),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.OneWayToSource,
                propertyChanged: OnTextColorChanged);

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set
            {
                if (!Equals(TextColor, value))
                {
                    SetValue(TextColorProperty, value);
                    OnPropertyChanged(nameof(TextColor));
                }
            }
        }

        /// <summary>
        /// Applies one color to both the up and down text. The TextUpColor and TextDownColor
        /// bindable properties are left as they were.
        /// </summary>
        private static void OnTextColorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is not Color color)
            {
                return;
            }

            // Two separate Solribex colors are built from the same channels, one for each text
            // part.
            control.tankSpreader.TextUpColor = new SolribexColor(
                (int)(color.Alpha * 255),
                (int)(color.Red * 255),
                (int)(color.Green * 255),
                (int)(color.Blue * 255));
            control.tankSpreader.TextDownColor = new SolribexColor(
                (int)(color.Alpha * 255),
                (int)(color.Red * 255),
                (int)(color.Green * 255),
                (int)(color.Blue * 255));
            control.InvalidateSurface();
        }


        /// <summary>
        /// Sets only the up text color, while TextColorProperty sets both text colors.
        /// </summary>
        public static BindableProperty TextUpColorProperty =
            BindableProperty.Create(
                nameof(TextUpColor),
                typeof(Color),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTextUpColorChanged);

        public Color TextUpColor
        {
            get => (Color)GetValue(TextUpColorProperty);
            set
            {
                if (!Equals(TextUpColor, value))
                {
                    SetValue(TextUpColorProperty, value);
                    OnPropertyChanged(nameof(TextUpColor));
                }
            }
        }

        /// <summary>
        /// A null or non-Color value returns early, and the component keeps its current up text
        /// color.
        /// </summary>
        private static void OnTextUpColorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is not Color color)
            {
                return;
            }

            control.tankSpreader.TextUpColor = new SolribexColor(
                (int)(color.Alpha * 255),
                (int)(color.Red * 255),
                (int)(color.Green * 255),
                (int)(color.Blue * 255));
            control.InvalidateSurface();
        }

        /// <summary>
        /// Counterpart of TextUpColorProperty for the down text.
        /// </summary>
        public static BindableProperty TextDownColorProperty =
            BindableProperty.Create(
                nameof(TextDownColor),
                typeof(Color),
                typeof(TankSpreaderUI),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTextDownColorChanged);

        public Color TextDownColor
        {
            get => (Color)GetValue(TextDownColorProperty);
            set
            {
                if (!Equals(TextDownColor, value))
                {
                    SetValue(TextDownColorProperty, value);
                    OnPropertyChanged(nameof(TextDownColor));
                }
            }
        }

        private static void OnTextDownColorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is not TankSpreaderUI control)
            {
                return;
            }

            if (oldValue == newValue)
            {
                return;
            }

            if (newValue is not Color color)
            {
                return;
            }

            // Same truncating, alpha-first conversion as the other color callbacks, applied to the
            // down text only.
            control.tankSpreader.TextDownColor = new SolribexColor(
                (int)(color.Alpha * 255),
                (int)(color.Red * 255),
                (int)(color.Green * 255),
                (int)(color.Blue * 255));
            control.InvalidateSurface();
        }


        /// <summary>
        /// Matches the reported property name against this control's own property names, so it
        /// depends on the component using the same names. Unknown names, including TextSize and
        /// TextColor, fall through every branch and are ignored. Each assignment goes through the
        /// public setter, so an unchanged value stops there.
        /// </summary>
        private void TankSpreader_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TankSize))
            {
                // Assigning through the setter fires OnTankSizeChanged, which pushes the same
                // value back into the component. The component's handling of that repeat decides
                // whether another event follows.
                TankSize = tankSpreader.TankSize;
            }
            else if (e.PropertyName == nameof(TankCurrent))
            {
                TankCurrent = tankSpreader.TankCurrent;
            }
            else if (e.PropertyName == nameof(TankColor))
            {
                // Channels are passed red, green, blue, alpha, the reverse of the alpha-first
                // order used when converting the other way. How the MAUI Color constructor reads
                // them depends on the numeric type of the Solribex channels.
                TankColor = new Color(
                    tankSpreader.TankColor.Red,
                    tankSpreader.TankColor.Green,
                    tankSpreader.TankColor.Blue,
                    tankSpreader.TankColor.Alpha);
            }
            else if (e.PropertyName == nameof(ShowUpText))
            {
                // Plain copy of the flag. An equal value is dropped by the setter's check.
                ShowUpText = tankSpreader.ShowUpText;
            }
            else if (e.PropertyName == nameof(ShowDownText))
            {
                ShowDownText = tankSpreader.ShowDownText;
            }
            else if (e.PropertyName == nameof(TextUpSize))
            {
                TextUpSize = tankSpreader.TextUpSize;
            }
            else if (e.PropertyName == nameof(TextDownSize))
            {
                TextDownSize = tankSpreader.TextDownSize;
            }
            else if (e.PropertyName == nameof(TankUpColor))
            {
                // Same channel order as the TankColor branch: red, green, blue, then alpha.
                TankUpColor = new Color(
                    tankSpreader.TankUpColor.Red,
                    tankSpreader.TankUpColor.Green,
                    tankSpreader.TankUpColor.Blue,
                    tankSpreader.TankUpColor.Alpha);
            }
            else if (e.PropertyName == nameof(TankDownColor))
            {
                TankDownColor = new Color(
                    tankSpreader.TankDownColor.Red,
                    tankSpreader.TankDownColor.Green,
                    tankSpreader.TankDownColor.Blue,
                    tankSpreader.TankDownColor.Alpha);
            }
            else if (e.PropertyName == nameof(TextUpColor))
            {
                // Updates only TextUpColor. TextColor is not touched, even when the up and down
                // text colors match.
                TextUpColor = new Color(
                    tankSpreader.TextUpColor.Red,
                    tankSpreader.TextUpColor.Green,
                    tankSpreader.TextUpColor.Blue,
                    tankSpreader.TextUpColor.Alpha);
            }
            else if (e.PropertyName == nameof(TextDownColor))
            {
                // Mirrors the TextUpColor branch for the down text color.
                TextDownColor = new Color(
                    tankSpreader.TextDownColor.Red,
                    tankSpreader.TextDownColor.Green,
                    tankSpreader.TextDownColor.Blue,
                    tankSpreader.TextDownColor.Alpha);
            }
        }

        /// <summary>
        /// Gives the base class the component this control wraps. Every callback above changes this
        /// same instance.
        /// </summary>
        protected override Component BareComponent => tankSpreader;
    }
}
