/*
 * Wraps a GuideComponent as a .NET MAUI control that keeps the guide's layers in step with a
 * bindable ObservableCollection of ShapeMap and passes view commands through to it. Setting
 * ShapeMaps moves the CollectionChanged subscription from the old collection to the new one. The
 * collection's later events then add, insert, remove or reload layers through DataConverter.
 * Replacing the collection does not itself touch the guide's layers. The constructor keeps the
 * aspect ratio and copies the control's bounds into the component's screen size on each size
 * change. Zoom, move, perspective and layer calls go straight to the component, with colours
 * converted between the two color types.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Apresentacao.Graficos.Guide;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Algebra.SinglePrecision;
using Solribex.Drawing.Presentation;
using Color = Solribex.Mathematics.Model.Drawing.Color;
using Component = Solribex.Drawing.Presentation.Component;

namespace Solribex.Apresentacao.Graficos.Maui.Guide;

/// <summary>
/// Componente de interface gráfica para exibição do guia e dos mapas de forma usando .NET MAUI.
/// </summary>
public class GuideUI : MauiComponent
{
    /// <summary>
    /// Propriedade bindable para os mapas de forma.
    /// </summary>
    public static readonly BindableProperty ShapeMapsProperty = BindableProperty.Create(
        propertyName: nameof(ShapeMaps),
        returnType: typeof(ObservableCollection<ShapeMap>),
        declaringType: typeof(GuideUI),
        defaultValue: default(ObservableCollection<ShapeMap>),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: ShapeMapsPropertyChanged);

    /// <summary>
    /// Obtém ou define os mapas de forma a serem exibidos.
    /// </summary>
    public ObservableCollection<ShapeMap> ShapeMaps
    {
        get => (ObservableCollection<ShapeMap>)GetValue(ShapeMapsProperty);
        set
        {
            if (Equals(ShapeMaps, value))
                return;

            SetValue(ShapeMapsProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Obtém ou define o componente que implementa o guia.
    /// </summary>
    public GuideComponent GuideComponent
    {
        get => _guideComponent;
        set
        {
            if (Equals(_guideComponent, value))
                return;

            _guideComponent = value;
            OnPropertyChanged(nameof(BareComponent));
            OnPropertyChanged(nameof(GuideComponent));
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GuideComponent _guideComponent;

    /// <summary>
    /// Builds a GuideComponent with Skia screen and image factories, with OpenGL off.
    /// </summary>
    public GuideUI() : this(new(
        screenFactory: new SkiaSinglePrecisionScreenFactory(),
        imageFactory: new SkiaImageFactory()),
        false
    ) { }

    private static void ShapeMapsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not GuideUI ui || oldValue == newValue)
            return;

        // Unsubscribing first stops a discarded collection from still editing the guide. The
        // removal matches because the delegate is built from the same instance method on the same
        // control.
        if (oldValue is INotifyCollectionChanged oldObservable)
        {
            oldObservable.CollectionChanged -= ui.ShapeMaps_CollectionChanged;
        }

        ui.OnPropertyChanged(nameof(ShapeMaps));

        if (newValue is INotifyCollectionChanged newObservable)
        {
            newObservable.CollectionChanged += ui.ShapeMaps_CollectionChanged;
        }

        ui.OnPropertyChanged(nameof(ShapeMaps));
    }

    public GuideUI(GuideComponent guideComponent, bool useOpenGl) : base(useOpenGl)
    {
        GuideComponent = guideComponent;
        KeepAspectRatio = true;
        SizeChanged += OnSizeChanged;
    }

    /// <summary>
    /// These calls dereference GuideComponent directly, so a component must be set before any of
    /// them is used.
    /// </summary>
    public void Zoom(float scale) => GuideComponent.Zoom(scale);

    public void Move(Vector2D direction)
    {
        GuideComponent.Move(direction);
    }

    public void Centralize() => GuideComponent.Centralize();

    public void PerpectiveAngle(float angle) => GuideComponent.PerpectiveAngle(angle);

    public void PerpectiveMode() => GuideComponent.PerspectiveMode();

    public void SelectLayer(int index) => GuideComponent.SelectLayer(index);

    public Color? GetLayerColor(int index) => GuideComponent.GetLayerColor(index);

    public void ChageColorSelectedLayer(Microsoft.Maui.Graphics.Color color)
    {
        // A null color is ignored. MAUI channels run from 0 to 1 and are scaled to 0–255 with
        // truncation, so 0.5 becomes 127; alpha is dropped.
        if (color is not null)
            GuideComponent.ChageColorSelectedLayer(new(
                red: (int)(color.Red * 255),
                green: (int)(color.Green * 255),
                blue: (int)(color.Blue * 255))
            );
    }

    protected override Component BareComponent => GuideComponent;

    private Microsoft.Maui.Graphics.Color ToMauiColor(Color? color)
    {
        // Each channel is scaled back by dividing by 255, so 128 becomes about 0.502. Alpha is not
        // carried, and a missing color gives null.
        if (!color.HasValue)
        {
            return null;
        }

        return new Microsoft.Maui.Graphics.Color(
            red: color.Value.Red / 255f,
            green: color.Value.Green / 255f,
            blue: color.Value.Blue / 255f
        );
    }

    /// <summary>
    /// Keeps the guide's layers in the collection's order: the removed maps' layers are taken off
    /// and the new maps converted and put at their places. A reset loads the collection again.
    /// </summary>
    private void ShapeMaps_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action is NotifyCollectionChangedAction.Reset)
        {
            GuideComponent.ClearShapeMaps();
            foreach (ShapeMap shapeMap in ShapeMaps ?? [])
                GuideComponent.AddShapeMap(DataConverter.ShapeMapToGeometryData(shapeMap));
            return;
        }

        // Each removal shifts later layers down, so removing OldItems.Count times at
        // OldStartingIndex takes out the whole removed run. For a Replace of one item at 2, layer
        // 2 is removed here and the next loop inserts the new one at 2.
        for (int i = 0; i < (e.OldItems?.Count ?? 0); i++)
            GuideComponent.RemoveShapeMap(e.OldStartingIndex);

        // Items are inserted at NewStartingIndex + i after the removals. A Move of one item from 1
        // to 3 removes layer 1 and inserts it at 3, which matches the collection's own order.
        for (int i = 0; i < (e.NewItems?.Count ?? 0); i++)
        {
            GeometryData geometryData = DataConverter.ShapeMapToGeometryData((ShapeMap)e.NewItems[i]);

            GuideComponent.InsertShapeMap(e.NewStartingIndex + i, geometryData);
        }
    }

    private void OnSizeChanged(object sender, EventArgs e)
    {
        GuideUI mauiComponent = (GuideUI)sender;

        // Bounds are doubles and are narrowed to float for the component.
        GuideComponent.ScreenWidth = (float)mauiComponent.Bounds.Width;
        GuideComponent.ScreenHeight = (float)mauiComponent.Bounds.Height;
    }
}
