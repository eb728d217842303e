/*
 * Wraps a GraficoXY chart as a MAUI component whose settings and data are bindable properties.
 * Each property's changed callback raises its notification and forwards the new value to the
 * current chart. It skips that step while no chart is set. The two buffer properties also
 * subscribe to their buffer's INotifyPropertyChanged, so edits made inside a buffer redraw it
 * without reassigning the property. When the chart itself is replaced, its callback replays both
 * buffers and every setting that was explicitly set onto the new chart.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using static Solribex.Apresentacao.Graficos.Graficos.GraficoXY;
using Component = Solribex.Drawing.Presentation.Component;

namespace Solribex.Apresentacao.Graficos.Maui
{
	public class GraficoXYUI : MauiComponent
	{

		public GraficoXYUI() : base(false)
		{
			// The hard-coded "X", "Y" and 2500f match the defaults of XAxisLabelProperty,
			// YLableProperty and WidthProperty, so a fresh component starts consistent. Assigning
			// here runs GraficoXYPropertyChanged with a null old value. Both buffers are still
			// null and nothing IsSet yet, so nothing is replayed.
			GraficoXY = new GraficoXY(new SkiaSinglePrecisionScreenFactory(), "X", "Y", 2500f, true);
		}

		/// <summary>
		/// Setting this property, whether through a binding or the setter, runs
		/// GraficoXYPropertyChanged, which pushes the current data and settings onto the new chart.
		/// </summary>
		public static readonly BindableProperty GraficoXYProperty =
			BindableProperty.Create(
				propertyName: "GraficoXY",
				returnType: typeof(GraficoXY),
				declaringType: typeof(GraficoXY),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: GraficoXYPropertyChanged);

		public GraficoXY GraficoXY
		{
			get
			{
				return (GraficoXY)GetValue(GraficoXYProperty);
			}
			set
			{
				// Object.Equals compares by reference unless GraficoXY overrides Equals, so
				// reassigning the same instance does nothing.
				if (Object.Equals(GraficoXY, value)) return;

				SetValue(GraficoXYProperty, value);

				// BareComponent returns this property, so its change notification is raised
				// alongside.
				OnPropertyChanged(nameof(BareComponent));
				OnPropertyChanged(nameof(GraficoXY));
			}
		}

		/// <summary>
		/// The null-forgiving operator only silences the compiler. The value is null if GraficoXY
		/// was set to null.
		/// </summary>
		protected override Component BareComponent { get => GraficoXY!; }

		private static void GraficoXYPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var component = bindable as GraficoXYUI;
			if (component is null || oldValue == newValue) return;

			// Bindings call SetValue directly and skip the CLR setter, so the callback also raises
			// the notification. A set through the setter therefore raises it twice.
			component.OnPropertyChanged(nameof(GraficoXY));

			// A chart bound after the data is otherwise blank. Replaying both buffers and the settings
			// that were set draws existing data onto the new chart; a null chart has nothing to draw.
			if (component.GraficoXY is not GraficoXY graficoXY) return;
			if(component.ValuesToDrawList!=null)
			  graficoXY.SetAndDrawValuesList(component.ValuesToDrawList!);
			if (component.PointsToDrawList != null)
				graficoXY.SetAndDrawPointsList(component.PointsToDrawList);
			// IsSet is true only for locally assigned values. A default such as Zoom 1f is not
			// replayed, and the new chart keeps its own initial state for it.
			if (component.IsSet(ZoomProperty)) graficoXY.SetZoom(component.Zoom);
			if (component.IsSet(WidthProperty)) graficoXY.SetWidth(component.Width);
			if (component.IsSet(XLableProperty)) graficoXY.SetXAxisLabel(component.XAxisLabel);
			if (component.IsSet(YLableProperty)) graficoXY.SetYAxisLabel(component.YAxisLabel);
			if (component.IsSet(CentralizeInMediaModeProperty))
				graficoXY.SetCentralizePointsMode(component.CentralizeInMediaMode);

		}

		/// <summary>
		/// The other setting properties follow this pattern. The setter guards against equal
		/// values, SetValue triggers the static callback, and the callback forwards the unboxed
		/// value to GraficoXY through the matching Set method.
		/// </summary>
		public static readonly BindableProperty ZoomProperty =
		BindableProperty.Create(
			propertyName: "Zoom",
			returnType: typeof(float),
			declaringType: typeof(float),
			defaultValue: 1f,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: ZoomPropertyChanged);

		public float Zoom
		{
			get
			{
				return (float)GetValue(ZoomProperty);
			}
			set
			{
				if (Zoom == value) return;

				SetValue(ZoomProperty, value);

				OnPropertyChanged(nameof(Zoom));

			}
		}

		private static void ZoomPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var component = bindable as GraficoXYUI;
			// oldValue and newValue are boxed objects, so == here compares references rather than
			// float values.
			if (component is null || oldValue == newValue) return;

			component.OnPropertyChanged(nameof(Zoom));

			// With no chart, the value is only stored. GraficoXYPropertyChanged applies it later
			// because IsSet will be true.
			component!.GraficoXY?.SetZoom((float)newValue);

		}

		public static readonly BindableProperty WidthProperty =
		BindableProperty.Create(
			propertyName: "Width",
			returnType: typeof(float),
			declaringType: typeof(float),
			defaultValue: 2500f,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: WidthPropertyChanged);

		public float Width
		{
			get
			{
				return (float)GetValue(WidthProperty);
			}
			set
			{
				if (Width == value) return;

				SetValue(WidthProperty, value);

				OnPropertyChanged(nameof(Width));

			}
		}

		private static void WidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var component = bindable as GraficoXYUI;
			if (component is null || oldValue == newValue) return;

			component.OnPropertyChanged(nameof(Width));

			component!.GraficoXY?.SetWidth((float)newValue);

		}

		public static readonly BindableProperty XLableProperty =
		BindableProperty.Create(
			propertyName: "XAxisLabel",
			returnType: typeof(string),
			declaringType: typeof(string),
			defaultValue: "X",
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: XAxisLabelPropertyChanged);

		public string XAxisLabel
		{
			get
			{
				return (string)GetValue(XLableProperty);
			}
			set
			{
				if (XAxisLabel == value) return;

				SetValue(XLableProperty, value);

				OnPropertyChanged(nameof(XAxisLabel));

			}
		}

		private static void XAxisLabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var component = bindable as GraficoXYUI;
			if (component is null || oldValue == newValue) return;

			component.OnPropertyChanged(nameof(XAxisLabel));

			component!.GraficoXY?.SetXAxisLabel((string)newValue);

		}

		public static readonly BindableProperty YLableProperty =
		BindableProperty.Create(
			propertyName: "YAxisLabel",
			returnType: typeof(string),
			declaringType: typeof(string),
			defaultValue: "Y",
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: YAxisLabelPropertyChanged);

		public string YAxisLabel
		{
			get
			{
				return (string)GetValue(YLableProperty);
			}
			set
			{
				if (YAxisLabel == value) return;

				SetValue(YLableProperty, value);

				OnPropertyChanged(nameof(YAxisLabel));

			}
		}

		private static void YAxisLabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var component = bindable as GraficoXYUI;
			if (component is null || oldValue == newValue) return;

			component.OnPropertyChanged(nameof(YAxisLabel));

			component!.GraficoXY?.SetYAxisLabel((string)newValue);

		}

		/// <summary>
		/// The same buffer instance stays attached. Later changes inside it arrive through
		/// NotifyPropertyChanged_PropertyChanged, not through this callback.
		/// </summary>
		public static readonly BindableProperty ValuesToDrawListProperty =
		  BindableProperty.Create(
			  propertyName: "ValuesToDrawList",
			  returnType: typeof(CircularBuffer<float>),
			  declaringType: typeof(CircularBuffer<float>),
			  defaultValue: null,
			  defaultBindingMode: BindingMode.TwoWay,
			  propertyChanged: ValuesToDrawListPropertyChanged);

		public CircularBuffer<float> ValuesToDrawList
		{
			get
			{
				return (CircularBuffer<float>)GetValue(ValuesToDrawListProperty);
			}
			set
			{
				if (Object.Equals(ValuesToDrawList, value)) return;

				SetValue(ValuesToDrawListProperty, value);

				OnPropertyChanged(nameof(ValuesToDrawList));
			}
		}



		private static void ValuesToDrawListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var component = bindable as GraficoXYUI;
			if (component is null || oldValue == newValue) return;

			// The old buffer is detached first. Otherwise it would keep redrawing this component
			// after being replaced, and its event would keep the component referenced.
			if(oldValue is INotifyPropertyChanged oldNotifyPropertyChanged)
			  oldNotifyPropertyChanged.PropertyChanged -= component.NotifyPropertyChanged_PropertyChanged;

			component.OnPropertyChanged(nameof(ValuesToDrawList));

			// A buffer that does not implement INotifyPropertyChanged is still drawn once below
			// but is not redrawn on later edits.
			if (newValue is INotifyPropertyChanged newNotifyPropertyChanged)
				 newNotifyPropertyChanged.PropertyChanged += component.NotifyPropertyChanged_PropertyChanged;

			if (component!.GraficoXY == null)  
			{
				return;
			}

			// newValue may be null when the buffer is cleared; it is passed to the chart as is.
			component.GraficoXY.SetAndDrawValuesList((CircularBuffer<float>)newValue);
		}
		

		public static readonly BindableProperty PointsToDrawListProperty =
		  BindableProperty.Create(
			  propertyName: "PointsToDrawList",
			  returnType: typeof(CircularBuffer<Point2D>),
			  declaringType: typeof(CircularBuffer<Point2D>),
			  defaultValue: null,
			  defaultBindingMode: BindingMode.TwoWay,
			  propertyChanged: PointsToDrawListPropertyChanged);

		public CircularBuffer<Point2D> PointsToDrawList
		{
			get
			{
				return (CircularBuffer<Point2D>)GetValue(PointsToDrawListProperty);
			}
			set
			{
				if (Object.Equals(PointsToDrawList, value)) return;

				SetValue(PointsToDrawListProperty, value);

				OnPropertyChanged(nameof(PointsToDrawList));
			}
		}

		private static void PointsToDrawListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var component = bindable as GraficoXYUI;
			if (component is null || oldValue == newValue) return;


			// Mirrors ValuesToDrawListPropertyChanged with its own handler, so points edits redraw
			// only the points buffer.
			if (oldValue is INotifyPropertyChanged oldNotifyPropertyChanged)
				oldNotifyPropertyChanged.PropertyChanged -= component.NotifyPropertyChangedPoints_PropertyChanged;

			component.OnPropertyChanged(nameof(PointsToDrawList));

			if (newValue is INotifyPropertyChanged newNotifyPropertyChanged)
				newNotifyPropertyChanged.PropertyChanged += component.NotifyPropertyChangedPoints_PropertyChanged;

			if (component!.GraficoXY != null)
			{
				component.GraficoXY.SetAndDrawPointsList((CircularBuffer<Point2D>)newValue);
			}
		}

		/// <summary>
		/// Any PropertyChanged raised by the values buffer, whatever the property name, redraws the
		/// whole buffer. The property is read again instead of using sender, so the currently bound
		/// buffer is drawn.
		/// </summary>
		private void NotifyPropertyChanged_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(ValuesToDrawList));
			GraficoXY?.SetAndDrawValuesList(ValuesToDrawList);
		}

		/// <summary>
		/// Same as the values handler, for the points buffer.
		/// </summary>
		private void NotifyPropertyChangedPoints_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(PointsToDrawList));
			GraficoXY?.SetAndDrawPointsList(PointsToDrawList);
		}

		public static readonly BindableProperty CentralizeInMediaModeProperty =
		BindableProperty.Create(
			propertyName: "CentralizeInMediaMode",
			returnType: typeof(CentralizeInMediaMode),
			declaringType: typeof(GraficoXYUI),
			defaultValue: CentralizeInMediaMode.AllMedia,
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: CentralizeInMediaModePropertyChanged);

		public CentralizeInMediaMode CentralizeInMediaMode
		{
			get
			{
				return (CentralizeInMediaMode)GetValue(CentralizeInMediaModeProperty);
			}
			set
			{
				if (CentralizeInMediaMode == value) return;

				SetValue(CentralizeInMediaModeProperty, value);

				OnPropertyChanged(nameof(CentralizeInMediaMode));
			}
		}

		private static void CentralizeInMediaModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{

			// The pattern match combines the type test and the null check that the other callbacks
			// do in two steps.
			if(bindable is not GraficoXYUI component|| oldValue == newValue) return;

			component.OnPropertyChanged(nameof(CentralizeInMediaMode));

			// The null-forgiving operator is redundant here because the pattern already guarantees
			// component is not null.
			component!.GraficoXY?.SetCentralizePointsMode((CentralizeInMediaMode)newValue);

		}
	}

}
