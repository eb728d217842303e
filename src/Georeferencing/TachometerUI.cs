/*
 * Wraps a TachometerComponent as a .NET MAUI control so its pointer value and its two limits can
 * be set through bindable properties. Each bindable property has a static change callback. The
 * callback forwards the new value to the current component and raises a change notification. The
 * CLR property setters only write through SetValue, so bindings and code reach the component by
 * the same route. The component is handed to the MauiComponent base through BareComponent. A value
 * changed while no component is set stays only in the bindable property, and assigning a component
 * later does not push it.
 */
using Solribex.Drawing.Presentation.Maui;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Apresentacao.Graficos.Georeferencing;
using Component = Solribex.Drawing.Presentation.Component;

namespace Solribex.Apresentacao.Graficos.Maui.Georeferencing;

public class TachometerUI : MauiComponent
{
    /// <summary>
    /// Propriedade bindable para a porcentagem indicada pelo ponteiro do tacômetro.
    /// </summary>
    public static readonly BindableProperty PercentageProperty = BindableProperty.Create(
        propertyName: nameof(Percentage),
        returnType: typeof(float),
        declaringType: typeof(TachometerUI),
        defaultValue: 0f,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: PercentagePropertyChanged);

    /// <summary>
    /// Propriedade bindable para o limite mínimo do tacômetro.
    /// </summary>
    public static readonly BindableProperty MinLimitProperty = BindableProperty.Create(
        propertyName: nameof(MinLimit),
        returnType: typeof(float),
        declaringType: typeof(TachometerUI),
        defaultValue: 0f,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: MinLimitPropertyChanged);

    /// <summary>
    /// Propriedade bindable para o limite máximo do tacômetro.
    /// </summary>
    public static readonly BindableProperty MaxLimitProperty = BindableProperty.Create(
        propertyName: nameof(MaxLimit),
        returnType: typeof(float),
        declaringType: typeof(TachometerUI),
        defaultValue: 0f,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: MaxLimitPropertyChanged);

    /// <summary>
    /// Obtém ou define o elemento tachometerComponent que implementa o tachometer a ser exibido.
    /// </summary>
    public TachometerComponent TachometerComponent
    {
        get => _tachometerComponent;
        set
        {
            // object.Equals accepts null on either side, so assigning the same instance, or null
            // again, raises no notifications.
            if (Equals(_tachometerComponent, value))
                return;

            _tachometerComponent = value;
            // BareComponent returns this same field, so its notification is raised as well when
            // the component is swapped.
            OnPropertyChanged(nameof(BareComponent));
            OnPropertyChanged(nameof(TachometerComponent));
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TachometerComponent _tachometerComponent;

    /// <summary>
    /// Builds a TachometerComponent that draws through the single-precision Skia screen factory,
    /// with OpenGL off.
    /// </summary>
    public TachometerUI() : this(new(screenFactory: new SkiaSinglePrecisionScreenFactory()), false) { }

    public TachometerUI(TachometerComponent tachometerComponent, bool useOpenGl) : base(useOpenGl)
    {
        TachometerComponent = tachometerComponent;
    }

    public float Percentage
    {
        get => (float)GetValue(PercentageProperty);
        set
        {
            // MAUI only invokes the change callback when the stored value actually differs, so the
            // component update happens in the callback and not here.
            if (Percentage == value)
                return;

            SetValue(PercentageProperty, value);
            OnPropertyChanged();
        }
    }

    public float MinLimit
    {
        get => (float)GetValue(MinLimitProperty);
        set
        {
            if (MinLimit == value)
                return;

            SetValue(MinLimitProperty, value);
            OnPropertyChanged();
        }
    }

    public float MaxLimit
    {
        get => (float)GetValue(MaxLimitProperty);
        set
        {
            if (MaxLimit == value)
                return;

            SetValue(MaxLimitProperty, value);
            OnPropertyChanged();
        }
    }

    protected override Component BareComponent => TachometerComponent;

    private static void PercentagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not TachometerUI control)
            return;

        if (control.TachometerComponent is null)
        {
            return;
        }
        // The float is passed as stored, with no clamp to MinLimit or MaxLimit on this side.
        control.TachometerComponent.SetPointerValor((float)newValue);

        control.OnPropertyChanged(nameof(Percentage));
    }

    private static void MinLimitPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not TachometerUI control)
            return;

        if (control.TachometerComponent is null)
        {
            return;
        }
        // Changing a limit does not resend Percentage; the component receives only the new limit.
        control.TachometerComponent.SetMinLimit((float)newValue);

        control.OnPropertyChanged(nameof(MinLimit));
    }

    private static void MaxLimitPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not TachometerUI control)
            return;

        if (control.TachometerComponent is null)
        {
            return;
        }
        control.TachometerComponent.SetMaxLimit((float)newValue);

        control.OnPropertyChanged(nameof(MaxLimit));
    }
}
