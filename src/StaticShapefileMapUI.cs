/*
 * Shows a single ShapeMap supplied through a one-way bindable property on a transparent MAUI
 * component. Assigning the property triggers OnShapeMapChanged, which rebuilds the wrapped
 * StaticShapefileMap from scratch for the new value.
 */
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.GeoMapping;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public class StaticShapefileMapUI : MauiComponent
    {
        private StaticShapefileMap shapefileMap;

        public StaticShapefileMapUI() : base(isTransparent: true)
        {
            shapefileMap = new StaticShapefileMap(new SkiaDoublePrecisionScreenFactory());
        }

        /// <summary>
        /// Defaults to null, which leaves the map empty.
        /// </summary>
        public static readonly BindableProperty ShapeMapProperty = BindableProperty.Create(
            nameof(ShapeMap),
            typeof(ShapeMap),
            typeof(StaticShapefileMapUI),
            default(ShapeMap),
            BindingMode.OneWay,
            propertyChanged: OnShapeMapChanged);

        public ShapeMap ShapeMap
        {
            get => GetValue(ShapeMapProperty) as ShapeMap;
            set
            {
                if (Equals(ShapeMap, value)) return;
                SetValue(ShapeMapProperty, value);
                OnPropertyChanged(nameof(ShapeMap));
            }
        }

        protected override Component BareComponent => shapefileMap;

        public void Centralize() => shapefileMap?.Centralize();

        private static void OnShapeMapChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not StaticShapefileMapUI control || oldValue == newValue) return;
            // Clearing first means the old shapes never remain, and a null ShapeMap leaves the map
            // empty.
            control.shapefileMap.Clear();
            if (control.ShapeMap is not null)
            {
                // Reads the property back rather than using newValue. Centralize is called right
                // after each load.
                control.shapefileMap.LoadShapefile(control.ShapeMap);
                control.shapefileMap.Centralize();
            }
            control.OnPropertyChanged(nameof(ShapeMap));
        }
    }
}
