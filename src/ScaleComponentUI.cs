/*
 * Publishes the font size, width and height of a scale drawing as bindable float properties and
 * keeps the wrapped ScaleComponent in step with them. The constructor seeds the ScaleComponent
 * with the properties' current values, which are the 10f defaults at that point. After that, each
 * change to a bindable property reaches a static propertyChanged callback. The callback finds the
 * owning control and calls the matching setter on its ScaleComponent. The CLR setters skip
 * SetValue and the notification when the new value equals the current one.
 */
using Microsoft.Maui.Controls;
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public class ScaleComponentUI : MauiComponent
    {
        /// <summary>
        /// Defaults to 10f and binds two-way. Changes are forwarded to the scale through
        /// FontSizePropertyChanged.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
                                  nameof(FontSize),
                                  typeof(float),
                                  typeof(float),
                                  10f,
                                  BindingMode.TwoWay,
                                  propertyChanged: FontSizePropertyChanged);
        public float FontSize
        {
            get => (float)GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value) return;
                SetValue(FontSizeProperty, value);
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public static readonly BindableProperty ScaleWidthProperty = BindableProperty.Create(
                          nameof(ScaleWidth),
                         typeof(float),
                         typeof(float),
                         10f,
                        BindingMode.TwoWay,
                         propertyChanged: ScaleWidthPropertyChanged);
        public float ScaleWidth
        {
            get => (float)GetValue(ScaleWidthProperty);
            set
            {
                if (ScaleWidth == value) return;
                SetValue(ScaleWidthProperty, value);
                OnPropertyChanged(nameof(ScaleWidth));
            }
        }

        public static readonly BindableProperty ScaleHeightProperty = BindableProperty.Create(
                         nameof(ScaleHeight),
                        typeof(float),
                        typeof(float),
                        10f,
                        BindingMode.TwoWay,
                        propertyChanged: ScaleHeightPropertyChanged);
        public float ScaleHeight
        {
            get => (float)GetValue(ScaleHeightProperty);
            set
            {
                if (ScaleHeight == value) return;
                SetValue(ScaleHeightProperty, value);
                OnPropertyChanged(nameof(ScaleHeight));
            }
        }
        /// <summary>
        /// Assigned once in the constructor. The static callbacks reach it through the control
        /// passed in as bindable.
        /// </summary>
        private readonly ScaleComponent scaleComponent;

        public ScaleComponentUI() : base(isTransparent: false)
        {
            // Reads FontSize, ScaleWidth and ScaleHeight through GetValue, so each yields its 10f
            // default here.
            scaleComponent = new ScaleComponent(new SkiaDoublePrecisionScreenFactory(), FontSize, ScaleWidth, ScaleHeight);
        }

        protected override Component BareComponent => scaleComponent;

        private static void FontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Returns early when the bindable object is not a ScaleComponentUI. Otherwise the new
            // value is unboxed as float, which expects a float to have been stored, and passed to
            // SetFontSize.
            if (bindable is not ScaleComponentUI control || oldValue == newValue) return;
            control.scaleComponent.SetFontSize((float)newValue);
        }

        private static void ScaleWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not ScaleComponentUI control || oldValue == newValue) return;
            control.scaleComponent.SetScaleWidth((float)newValue);
        }
        private static void ScaleHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not ScaleComponentUI control || oldValue == newValue) return;
            control.scaleComponent.SetScaleHeight((float)newValue);
        }
    }
}
