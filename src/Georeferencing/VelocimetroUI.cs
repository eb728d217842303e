/*
 * Wraps a VelocimetroComponent as a .NET MAUI control with bindable properties for the current,
 * maximum and minimum speed. When a component is set, each property's change callback forwards the
 * value to it. The current speed is sent as a rounded and clamped float, and the two bounds as
 * rounded integers. MAUI runs no change callback for a default value, so the parameterless
 * constructor gives the component the same 80 and 10 that are the bindable defaults. The component
 * is handed to the MauiComponent base through BareComponent.
 */
using Solribex.Apresentacao.Graficos.Georeferencing;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation.Maui;
using Component = Solribex.Drawing.Presentation.Component;

namespace Solribex.Apresentacao.Graficos.Maui.Georeferencing;

public class VelocimetroUI : MauiComponent
{
    /// <summary>
    /// Propriedade bindable para a velocidade atual exibida no velocímetro.
    /// </summary>
    public static readonly BindableProperty VelocidadeAtualProperty = BindableProperty.Create(
        propertyName: nameof(VelocidadeAtual),
        returnType: typeof(float),
        declaringType: typeof(VelocimetroUI),
        defaultValue: 0f,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: VelocidadeAtualPropertyChanged);

    /// <summary>
    /// Propriedade bindable para a velocidade máxima do velocímetro.
    /// </summary>
    public static readonly BindableProperty VelocidadeMaximaProperty = BindableProperty.Create(
        propertyName: nameof(VelocidadeMaxima),
        returnType: typeof(float),
        declaringType: typeof(VelocimetroUI),
        defaultValue: 80f,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: VelocidadeMaximaPropertyChanged);

    /// <summary>
    /// Propriedade bindable para a velocidade mínima do velocímetro.
    /// </summary>
    public static readonly BindableProperty VelocidadeMinimaProperty = BindableProperty.Create(
        propertyName: nameof(VelocidadeMinima),
        returnType: typeof(float),
        declaringType: typeof(VelocimetroUI),
        defaultValue: 10f,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: VelocidadeMinimaPropertyChanged);

    /// <summary>
    /// Obtém ou define o elemento velocimetroComponent que implementa o velocímetro a ser exibido.
    /// </summary>
    public VelocimetroComponent VelocimetroComponent
    {
        get => _velocimetroComponent;
        set
        {
            if (Equals(_velocimetroComponent, value))
                return;

            _velocimetroComponent = value;
            OnPropertyChanged(nameof(BareComponent));
            OnPropertyChanged(nameof(VelocimetroComponent));
        }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private VelocimetroComponent _velocimetroComponent;

    /// <summary>
    /// These match the bindable defaults, so the control and its component start with the same
    /// bounds.
    /// </summary>
    public VelocimetroUI() : this(new(screenFactory: new SkiaSinglePrecisionScreenFactory())
    {
        VelocidadeMaxima = 80,
        VelocidadeMinima = 10
    }, false)
    { }

    public VelocimetroUI(VelocimetroComponent velocimetroComponent, bool useOpenGl) : base(useOpenGl)
    {
        VelocimetroComponent = velocimetroComponent;
    }

    public float VelocidadeAtual
    {
        get => (float)GetValue(VelocidadeAtualProperty);
        set
        {
            if (VelocidadeAtual == value)
                return;

            SetValue(VelocidadeAtualProperty, value);
            OnPropertyChanged();
        }
    }

    public float VelocidadeMaxima
    {
        get => (float)GetValue(VelocidadeMaximaProperty);
        set
        {
            if (VelocidadeMaxima == value)
                return;

            SetValue(VelocidadeMaximaProperty, value);
            OnPropertyChanged();
        }
    }

    public float VelocidadeMinima
    {
        get => (float)GetValue(VelocidadeMinimaProperty);
        set
        {
            if (VelocidadeMinima == value)
                return;

            SetValue(VelocidadeMinimaProperty, value);
            OnPropertyChanged();
        }
    }

    protected override Component BareComponent => VelocimetroComponent;

    private static void VelocidadeAtualPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not VelocimetroUI control)
            return;

        if (control.VelocimetroComponent is null)
        {
            return;
        }
        // The float widens to double and Math.Round rounds half to even, so 42.5 becomes 42 and
        // 43.5 becomes 44.
        float velocidade = (float)Math.Round((float)newValue);

        // Clamps to the range from 0 to VelocidadeMinima + VelocidadeMaxima, read from this
        // control's properties. With the defaults 10 and 80 the ceiling is 90, so 95.4 rounds to
        // 95 and is sent as 90, and -3 is sent as 0.
        if (velocidade < 0)
        {
            velocidade = 0;
        }
        else if (velocidade > control.VelocidadeMinima + control.VelocidadeMaxima)
        {
            velocidade = control.VelocidadeMinima + control.VelocidadeMaxima;
        }

        // Only the value sent to the component is rounded and clamped; the bindable property keeps
        // the raw value that was set.
        control.VelocimetroComponent.SetVelocidadAtual(velocidade);

        control.OnPropertyChanged(nameof(VelocidadeAtual));
    }

    private static void VelocidadeMinimaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not VelocimetroUI control || oldValue == newValue)
            return;

        if (control.VelocimetroComponent is null)
        {
            return;
        }

        // Rounded half to even into the component's int bound, so 79.6 becomes 80. Changing a
        // bound does not re-clamp or resend the current speed.
        control.VelocimetroComponent.VelocidadeMinima = (int)Math.Round((float)newValue);

        control.OnPropertyChanged(nameof(VelocidadeMinima));
    }

    private static void VelocidadeMaximaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not VelocimetroUI control || oldValue == newValue)
            return;

        if (control.VelocimetroComponent is null)
        {
            return;
        }
        // Same conversion as the minimum: 120.5 becomes 120 on the component.
        control.VelocimetroComponent.VelocidadeMaxima = (int)Math.Round((float)newValue);

        control.OnPropertyChanged(nameof(VelocidadeMaxima));
    }
}
