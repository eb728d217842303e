/*
 * Wraps a drawn dashboard so a .NET MAUI page can drive it through bindable properties and react
 * to its buttons through commands. Each gauge, warning and button-state property is a
 * BindableProperty. Its propertyChanged callback copies the new value into the private Dashboard
 * instance and then calls InvalidateSurface, so values flow from bindings into the dashboard one
 * property at a time. In the other direction, the constructor subscribes to the dashboard's nine
 * button-click events. Each handler runs the matching ICommand and passes the dashboard's current
 * pressed flag for that button. The base class reaches the dashboard through the BareComponent
 * override.
 */
using System.Windows.Input;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Solribex.Drawing.Application;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;

namespace Solribex.Apresentacao.Graficos.Maui
{
    /// <summary>
    /// Every value exists twice: once as a bindable property here and once on the dashboard it
    /// draws from. The two agree only after the property's callback has run, and that happens when
    /// the stored value changes, not at construction.
    /// </summary>
    public class DashboardUI : MauiComponent
    {
        /// <summary>
        /// Created once in the constructor and never replaced. Every callback and click handler
        /// works on this same instance, and it is also what BareComponent hands to the base class.
        /// </summary>
        private readonly Dashboard dashboard;
        /// <summary>
        /// The dashboard has to exist before the event subscriptions below, because they
        /// dereference this field.
        /// </summary>
        public DashboardUI() : base(false) 
        {
			// Passes SkiaSharp-based screen and image factories from the engine namespaces into
			// the dashboard. This class never draws anything itself; it only forwards values and
			// clicks.
			dashboard = new Dashboard(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory());
			// Sets the MAUI view's own background, which is separate from anything the dashboard
			// paints on top of it.
			BackgroundColor = Colors.Black;
			// Hooks each of the nine button events to a handler that forwards the click to the
			// matching command. The events carry no arguments, so the button state passed on is
			// read back from the dashboard when the event fires. The dashboard is owned by this
			// instance, so these subscriptions share its lifetime.
			dashboard.LeftSignButtonClicked += Dashboard_LeftSignButtonClicked;
			dashboard.LeftDifferentialButtonClicked += Dashboard_LeftDifferentialButtonClicked;
			dashboard.LowBeamButtonClicked += Dashboard_LowBeamButtonClicked;
			dashboard.HighBeamButtonClicked += Dashboard_HighBeamButtonClicked;
			dashboard.FogBeamButtonClicked += Dashboard_FogBeamButtonClicked;
			dashboard.HazardLightButtonClicked += Dashboard_HazardLightButtonClicked;
			dashboard.EmergencyLightButtonClicked += Dashboard_EmergencyLightButtonClicked;
			dashboard.RightDifferentialButtonClicked += Dashboard_RightDifferentialButtonClicked;
			dashboard.RightSignButtonClicked += Dashboard_RightSignButtonClicked;
		}

		/// <summary>
		/// Command run when the dashboard raises LeftSignButtonClicked. OneWay means a binding
		/// copies the view model's command into this property and never writes back. No
		/// propertyChanged callback is registered because the dashboard never needs the command; it
		/// is only read at click time.
		/// </summary>
		public static readonly BindableProperty LeftSignCommandProperty = BindableProperty.Create(nameof(LeftSignCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand LeftSignCommand
		{
			// GetValue returns object. The cast holds because the property was created with type
			// ICommand, and it yields null while nothing is bound or assigned.
			get => (ICommand)GetValue(LeftSignCommandProperty);
			set
			{
				// The static object.Equals treats two nulls as equal and otherwise defers to the
				// command's own Equals. Assigning the same command again, or null over null,
				// therefore returns here without storing or notifying.
				if (Equals(LeftSignCommand, value))
				{
				    return;
				}
				// A binding writes through SetValue directly and skips this wrapper. The Equals
				// guard and the OnPropertyChanged call below only run when code assigns the CLR
				// property.
				SetValue(LeftSignCommandProperty, value);
				// Called with no argument, OnPropertyChanged takes the caller's name,
				// LeftSignCommand, as the property name it reports.
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Bound command for the left differential button. Dashboard_LeftDifferentialButtonClicked
		/// runs it with the dashboard's IsLeftDifferentialButtonPressed as the parameter. The
		/// wrapper follows the same pattern as LeftSignCommand.
		/// </summary>
		public static readonly BindableProperty LeftDifferentialCommandProperty = BindableProperty.Create(nameof(LeftDifferentialCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand LeftDifferentialCommand
		{
			get => (ICommand)GetValue(LeftDifferentialCommandProperty);
			set
			{
				if (Equals(LeftDifferentialCommand, value))
				{
				    return;
				}
				SetValue(LeftDifferentialCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Run from Dashboard_LowBeamButtonClicked. If it is left null, a low-beam click does
		/// nothing on this side, because the handler uses a null-conditional call.
		/// </summary>
		public static readonly BindableProperty LowBeamCommandProperty = BindableProperty.Create(nameof(LowBeamCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand LowBeamCommand
		{
			get => (ICommand)GetValue(LowBeamCommandProperty);
			set
			{
				if (Equals(LowBeamCommand, value))
				{
				    return;
				}
				SetValue(LowBeamCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// High-beam command. It receives the dashboard's IsHighBeamButtonPressed as a boxed bool,
		/// so the command's Execute gets an object that unboxes to bool.
		/// </summary>
		public static readonly BindableProperty HighBeamCommandProperty = BindableProperty.Create(nameof(HighBeamCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand HighBeamCommand
		{
			get => (ICommand)GetValue(HighBeamCommandProperty);
			set
			{
				if (Equals(HighBeamCommand, value))
				{
				    return;
				}
				SetValue(HighBeamCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Fog-beam command. The handler calls Execute without first asking CanExecute, so the
		/// command runs on every fog-beam click while one is bound.
		/// </summary>
		public static readonly BindableProperty FogBeamCommandProperty = BindableProperty.Create(nameof(FogBeamCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand FogBeamCommand
		{
			get => (ICommand)GetValue(FogBeamCommandProperty);
			set
			{
				if (Equals(FogBeamCommand, value))
				{
				    return;
				}
				SetValue(FogBeamCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Hazard-light command. It is fed the dashboard's IsHazardLightButtonPressed at the moment
		/// the click event is raised.
		/// </summary>
		public static readonly BindableProperty HazardLightCommandProperty = BindableProperty.Create(nameof(HazardLightCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand HazardLightCommand
		{
			get => (ICommand)GetValue(HazardLightCommandProperty);
			set
			{
				if (Equals(HazardLightCommand, value))
				{
				    return;
				}
				SetValue(HazardLightCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Emergency-light command. Like the others, it is read through the getter inside the
		/// handler. Rebinding it takes effect on the next click without touching the event
		/// subscription.
		/// </summary>
		public static readonly BindableProperty EmergencyLightCommandProperty = BindableProperty.Create(nameof(EmergencyLightCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand EmergencyLightCommand
		{
			get => (ICommand)GetValue(EmergencyLightCommandProperty);
			set
			{
				if (Equals(EmergencyLightCommand, value))
				{
				    return;
				}
				SetValue(EmergencyLightCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Right differential command. Its parameter comes from IsRightDifferentialButtonPressed,
		/// while the matching light property further down is named
		/// IsRightDifferentialLightButtonLightOn.
		/// </summary>
		public static readonly BindableProperty RightDifferentialCommandProperty = BindableProperty.Create(nameof(RightDifferentialCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand RightDifferentialCommand
		{
			get => (ICommand)GetValue(RightDifferentialCommandProperty);
			set
			{
				if (Equals(RightDifferentialCommand, value))
				{
				    return;
				}
				SetValue(RightDifferentialCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Right sign command, the last of the nine. Each one pairs with a Clicked event subscribed
		/// in the constructor and a handler at the end of the class.
		/// </summary>
		public static readonly BindableProperty RightSignCommandProperty = BindableProperty.Create(nameof(RightSignCommand), typeof(ICommand), typeof(DashboardUI), default(ICommand), BindingMode.OneWay);
		public ICommand RightSignCommand
		{
			get => (ICommand)GetValue(RightSignCommandProperty);
			set
			{
				if (Equals(RightSignCommand, value))
				{
				    return;
				}
				SetValue(RightSignCommandProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// From here on, every property registers a propertyChanged callback, and that callback is
		/// what forwards the value to the dashboard. MAUI runs it when the stored value changes,
		/// passing the old and new values. RunningHours is an int that starts at 0.
		/// </summary>
		public static readonly BindableProperty RunningHoursProperty = BindableProperty.Create(nameof(RunningHours), typeof(int), typeof(DashboardUI), default(int), propertyChanged: RunningHoursChanged);
		public int RunningHours
		{
			// Unboxes the stored value. This holds because the property was registered with type
			// int.
			get => (int)GetValue(RunningHoursProperty);
			set
			{
				// Value types compare with ==, so assigning the same number again stops here
				// before SetValue and raises nothing.
				if (RunningHours == value)
				{
				    return;
				}
				// Inside SetValue, a changed value triggers RunningHoursChanged. The dashboard is
				// therefore already updated before this setter's own OnPropertyChanged call runs.
				SetValue(RunningHoursProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Boolean indicators start false. The callback fires only on a change, so this class never
		/// sends the dashboard a false at startup. The dashboard keeps its own initial state until
		/// a true arrives.
		/// </summary>
		public static readonly BindableProperty IsOperatorOnSeatProperty = BindableProperty.Create(nameof(IsOperatorOnSeat), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsOperatorOnSeatChanged);
		public bool IsOperatorOnSeat
		{
			get => (bool)GetValue(IsOperatorOnSeatProperty);
			set
			{
				if (IsOperatorOnSeat == value)
				{
				    return;
				}
				SetValue(IsOperatorOnSeatProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Same pattern as IsOperatorOnSeat: a change reaches dashboard.IsDoorOpen through
		/// IsDoorOpenChanged.
		/// </summary>
		public static readonly BindableProperty IsDoorOpenProperty = BindableProperty.Create(nameof(IsDoorOpen), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsDoorOpenChanged);
		public bool IsDoorOpen
		{
			get => (bool)GetValue(IsDoorOpenProperty);
			set
			{
				if (IsDoorOpen == value)
				{
				    return;
				}
				SetValue(IsDoorOpenProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The emergency-brake flag is forwarded unchanged. This class makes no decision based on
		/// it and does not combine it with any other flag.
		/// </summary>
		public static readonly BindableProperty IsEmergencyBrakeActivatedProperty = BindableProperty.Create(nameof(IsEmergencyBrakeActivated), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsEmergencyBrakeActivatedChanged);
		public bool IsEmergencyBrakeActivated
		{
			get => (bool)GetValue(IsEmergencyBrakeActivatedProperty);
			set
			{
				if (IsEmergencyBrakeActivated == value)
				{
				    return;
				}
				SetValue(IsEmergencyBrakeActivatedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The left and right suspension flags are independent properties with separate callbacks.
		/// Setting one never touches the other.
		/// </summary>
		public static readonly BindableProperty IsLeftSuspensionAtMaximumPressureProperty = BindableProperty.Create(nameof(IsLeftSuspensionAtMaximumPressure), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsLeftSuspensionAtMaximumPressureChanged);
		public bool IsLeftSuspensionAtMaximumPressure
		{
			get => (bool)GetValue(IsLeftSuspensionAtMaximumPressureProperty);
			set
			{
				if (IsLeftSuspensionAtMaximumPressure == value)
				{
				    return;
				}
				SetValue(IsLeftSuspensionAtMaximumPressureProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsRightSuspensionAtMaximumPressureProperty = BindableProperty.Create(nameof(IsRightSuspensionAtMaximumPressure), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsRightSuspensionAtMaximumPressureChanged);
		public bool IsRightSuspensionAtMaximumPressure
		{
			get => (bool)GetValue(IsRightSuspensionAtMaximumPressureProperty);
			set
			{
				if (IsRightSuspensionAtMaximumPressure == value)
				{
				    return;
				}
				SetValue(IsRightSuspensionAtMaximumPressureProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Air-conditioner state, forwarded through IsAirConditionerOnChanged to the dashboard
		/// property of the same name.
		/// </summary>
		public static readonly BindableProperty IsAirConditionerOnProperty = BindableProperty.Create(nameof(IsAirConditionerOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsAirConditionerOnChanged);
		public bool IsAirConditionerOn
		{
			get => (bool)GetValue(IsAirConditionerOnProperty);
			set
			{
				if (IsAirConditionerOn == value)
				{
				    return;
				}
				SetValue(IsAirConditionerOnProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The warning flags from here through IsTransmissionPressureTooHigh are plain booleans
		/// computed by whoever binds them. This class applies no thresholds to them.
		/// </summary>
		public static readonly BindableProperty IsBatteryTooLowProperty = BindableProperty.Create(nameof(IsBatteryTooLow), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsBatteryTooLowChanged);
		public bool IsBatteryTooLow
		{
			get => (bool)GetValue(IsBatteryTooLowProperty);
			set
			{
				if (IsBatteryTooLow == value)
				{
				    return;
				}
				SetValue(IsBatteryTooLowProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsOilPressureTooHighProperty = BindableProperty.Create(nameof(IsOilPressureTooHigh), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsOilPressureTooHighChanged);
		public bool IsOilPressureTooHigh
		{
			get => (bool)GetValue(IsOilPressureTooHighProperty);
			set
			{
				if (IsOilPressureTooHigh == value)
				{
				    return;
				}
				SetValue(IsOilPressureTooHighProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsOilTemperatureTooHighProperty = BindableProperty.Create(nameof(IsOilTemperatureTooHigh), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsOilTemperatureTooHighChanged);
		public bool IsOilTemperatureTooHigh
		{
			get => (bool)GetValue(IsOilTemperatureTooHighProperty);
			set
			{
				if (IsOilTemperatureTooHigh == value)
				{
				    return;
				}
				SetValue(IsOilTemperatureTooHighProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsTransmissionTemperatureTooHighProperty = BindableProperty.Create(nameof(IsTransmissionTemperatureTooHigh), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsTransmissionTemperatureTooHighChanged);
		public bool IsTransmissionTemperatureTooHigh
		{
			get => (bool)GetValue(IsTransmissionTemperatureTooHighProperty);
			set
			{
				if (IsTransmissionTemperatureTooHigh == value)
				{
				    return;
				}
				SetValue(IsTransmissionTemperatureTooHighProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsTransmissionPressureTooHighProperty = BindableProperty.Create(nameof(IsTransmissionPressureTooHigh), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsTransmissionPressureTooHighChanged);
		public bool IsTransmissionPressureTooHigh
		{
			get => (bool)GetValue(IsTransmissionPressureTooHighProperty);
			set
			{
				if (IsTransmissionPressureTooHigh == value)
				{
				    return;
				}
				SetValue(IsTransmissionPressureTooHighProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// IsNeutral and IsReverse are separate booleans. Nothing here stops both being true at
		/// once; the dashboard receives whatever pair is bound.
		/// </summary>
		public static readonly BindableProperty IsNeutralProperty = BindableProperty.Create(nameof(IsNeutral), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsNeutralChanged);
		public bool IsNeutral
		{
			get => (bool)GetValue(IsNeutralProperty);
			set
			{
				if (IsNeutral == value)
				{
				    return;
				}
				SetValue(IsNeutralProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsReverseProperty = BindableProperty.Create(nameof(IsReverse), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsReverseChanged);
		public bool IsReverse
		{
			get => (bool)GetValue(IsReverseProperty);
			set
			{
				if (IsReverse == value)
				{
				    return;
				}
				SetValue(IsReverseProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Defaults to 30 rather than 0. That default is only the stored value of this bindable
		/// property, and MaxRpmChanged does not run for it. The dashboard's MaxRpm stays as the
		/// dashboard set it until a different number arrives. Example: binding 30 changes nothing
		/// and never reaches the dashboard, while binding 40 calls MaxRpmChanged with old 30 and
		/// new 40, which sets dashboard.MaxRpm to 40.
		/// </summary>
		public static readonly BindableProperty MaxRpmProperty = BindableProperty.Create(nameof(MaxRpm), typeof(int), typeof(DashboardUI), 30, propertyChanged: MaxRpmChanged);
		public int MaxRpm
		{
			get => (int)GetValue(MaxRpmProperty);
			set
			{
				if (MaxRpm == value)
				{
				    return;
				}
				SetValue(MaxRpmProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Defaults to 80. The same rule as MaxRpm applies: the dashboard only sees this limit once
		/// a value other than 80 is set.
		/// </summary>
		public static readonly BindableProperty MaxSpeedProperty = BindableProperty.Create(nameof(MaxSpeed), typeof(int), typeof(DashboardUI), 80, propertyChanged: MaxSpeedChanged);
		public int MaxSpeed
		{
			get => (int)GetValue(MaxSpeedProperty);
			set
			{
				if (MaxSpeed == value)
				{
				    return;
				}
				SetValue(MaxSpeedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Passed to the dashboard as any int, including negatives or values above MaxRpm. This
		/// class does no clamping, so range handling is left to the dashboard.
		/// </summary>
		public static readonly BindableProperty RpmProperty = BindableProperty.Create(nameof(Rpm), typeof(int), typeof(DashboardUI), default(int), propertyChanged: RpmChanged);
		public int Rpm
		{
			get => (int)GetValue(RpmProperty);
			set
			{
				if (Rpm == value)
				{
				    return;
				}
				SetValue(RpmProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Speed is forwarded unchecked against MaxSpeed, just as Rpm is against MaxRpm.
		/// </summary>
		public static readonly BindableProperty SpeedProperty = BindableProperty.Create(nameof(Speed), typeof(int), typeof(DashboardUI), default(int), propertyChanged: SpeedChanged);
		public int Speed
		{
			get => (int)GetValue(SpeedProperty);
			set
			{
				if (Speed == value)
				{
				    return;
				}
				SetValue(SpeedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Defaults to 31. Like the other non-zero defaults, it is not pushed to the dashboard
		/// until it changes.
		/// </summary>
		public static readonly BindableProperty GraduationsAmountProperty = BindableProperty.Create(nameof(GraduationsAmount), typeof(int), typeof(DashboardUI), 31, propertyChanged: GraduationsAmountChanged);
		public int GraduationsAmount
		{
			get => (int)GetValue(GraduationsAmountProperty);
			set
			{
				if (GraduationsAmount == value)
				{
				    return;
				}
				SetValue(GraduationsAmountProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Defaults to 100 and reaches dashboard.FuelMaxLevel only when set to something else. Zero
		/// or negative values are not rejected here.
		/// </summary>
		public static readonly BindableProperty FuelMaxLevelProperty = BindableProperty.Create(nameof(FuelMaxLevel), typeof(int), typeof(DashboardUI), 100, propertyChanged: FuelMaxLevelChanged);
		public int FuelMaxLevel
		{
			get => (int)GetValue(FuelMaxLevelProperty);
			set
			{
				if (FuelMaxLevel == value)
				{
				    return;
				}
				SetValue(FuelMaxLevelProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// FuelLevel starts at 0. A bound 0 at startup is not forwarded, because it matches the
		/// default.
		/// </summary>
		public static readonly BindableProperty FuelLevelProperty = BindableProperty.Create(nameof(FuelLevel), typeof(int), typeof(DashboardUI), default(int), propertyChanged: FuelLevelChanged);
		public int FuelLevel
		{
			get => (int)GetValue(FuelLevelProperty);
			set
			{
				if (FuelLevel == value)
				{
				    return;
				}
				SetValue(FuelLevelProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Defaults to 20, which is a fifth of the default FuelMaxLevel of 100. This class stores
		/// and forwards the threshold but never compares FuelLevel against it.
		/// </summary>
		public static readonly BindableProperty FuelLowLevelThresholdProperty = BindableProperty.Create(nameof(FuelLowLevelThreshold), typeof(int), typeof(DashboardUI), 20, propertyChanged: FuelLowLevelThresholdChanged);
		public int FuelLowLevelThreshold
		{
			get => (int)GetValue(FuelLowLevelThresholdProperty);
			set
			{
				if (FuelLowLevelThreshold == value)
				{
				    return;
				}
				SetValue(FuelLowLevelThresholdProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Defaults to 100. It is forwarded through MaxTemperatureChanged on the first change, like
		/// the other limits.
		/// </summary>
		public static readonly BindableProperty MaxTemperatureProperty = BindableProperty.Create(nameof(MaxTemperature), typeof(int), typeof(DashboardUI), 100, propertyChanged: MaxTemperatureChanged);
		public int MaxTemperature
		{
			get => (int)GetValue(MaxTemperatureProperty);
			set
			{
				if (MaxTemperature == value)
				{
				    return;
				}
				SetValue(MaxTemperatureProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The current temperature, sent as an int with no comparison against MaxTemperature or
		/// HighTemperatureThreshold here.
		/// </summary>
		public static readonly BindableProperty TemperatureProperty = BindableProperty.Create(nameof(Temperature), typeof(int), typeof(DashboardUI), default(int), propertyChanged: TemperatureChanged);
		public int Temperature
		{
			get => (int)GetValue(TemperatureProperty);
			set
			{
				if (Temperature == value)
				{
				    return;
				}
				SetValue(TemperatureProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Defaults to 80 against the default MaxTemperature of 100. Both numbers travel to the
		/// dashboard separately, and their ordering is not enforced.
		/// </summary>
		public static readonly BindableProperty HighTemperatureThresholdProperty = BindableProperty.Create(nameof(HighTemperatureThreshold), typeof(int), typeof(DashboardUI), 80, propertyChanged: HighTemperatureThresholdChanged);
		public int HighTemperatureThreshold
		{
			get => (int)GetValue(HighTemperatureThresholdProperty);
			set
			{
				if (HighTemperatureThreshold == value)
				{
				    return;
				}
				SetValue(HighTemperatureThresholdProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Each of the nine buttons has two inbound flags: a ...LightOn flag for its lamp and a
		/// ...Pressed flag for its latched state. Both go to the dashboard through their own
		/// callbacks.
		/// </summary>
		public static readonly BindableProperty IsLeftSignButtonLightOnProperty = BindableProperty.Create(nameof(IsLeftSignButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsLeftSignButtonLightOnChanged);
		public bool IsLeftSignButtonLightOn
		{
			get => (bool)GetValue(IsLeftSignButtonLightOnProperty);
			set
			{
				if (IsLeftSignButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsLeftSignButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// This is only the inbound copy of the left sign state. A click does not write to it, so
		/// the dashboard's IsLeftSignButtonPressed, which the command receives, can differ from
		/// this bindable value until the binding sets it again.
		/// </summary>
		public static readonly BindableProperty IsLeftSignButtonPressedProperty = BindableProperty.Create(nameof(IsLeftSignButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsLeftSignButtonPressedChanged);
		public bool IsLeftSignButtonPressed
		{
			get => (bool)GetValue(IsLeftSignButtonPressedProperty);
			set
			{
				if (IsLeftSignButtonPressed == value)
				{
				    return;
				}
				SetValue(IsLeftSignButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The left differential lamp, independent of the pressed flag below. One can be set
		/// without the other.
		/// </summary>
		public static readonly BindableProperty IsLeftDifferentialButtonLightOnProperty = BindableProperty.Create(nameof(IsLeftDifferentialButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsLeftDifferentialButtonLightOnChanged);
		public bool IsLeftDifferentialButtonLightOn
		{
			get => (bool)GetValue(IsLeftDifferentialButtonLightOnProperty);
			set
			{
				if (IsLeftDifferentialButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsLeftDifferentialButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Pressed state for the left differential button. Its current dashboard value becomes the
		/// parameter of LeftDifferentialCommand on the next click.
		/// </summary>
		public static readonly BindableProperty IsLeftDifferentialButtonPressedProperty = BindableProperty.Create(nameof(IsLeftDifferentialButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsLeftDifferentialButtonPressedChanged);
		public bool IsLeftDifferentialButtonPressed
		{
			get => (bool)GetValue(IsLeftDifferentialButtonPressedProperty);
			set
			{
				if (IsLeftDifferentialButtonPressed == value)
				{
				    return;
				}
				SetValue(IsLeftDifferentialButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Low-beam lamp and pressed flags. Like every pair here, they are forwarded separately,
		/// with no rule linking low beam to high or fog beam.
		/// </summary>
		public static readonly BindableProperty IsLowBeamButtonLightOnProperty = BindableProperty.Create(nameof(IsLowBeamButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsLowBeamButtonLightOnChanged);
		public bool IsLowBeamButtonLightOn
		{
			get => (bool)GetValue(IsLowBeamButtonLightOnProperty);
			set
			{
				if (IsLowBeamButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsLowBeamButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsLowBeamButtonPressedProperty = BindableProperty.Create(nameof(IsLowBeamButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsLowBeamButtonPressedChanged);
		public bool IsLowBeamButtonPressed
		{
			get => (bool)GetValue(IsLowBeamButtonPressedProperty);
			set
			{
				if (IsLowBeamButtonPressed == value)
				{
				    return;
				}
				SetValue(IsLowBeamButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsHighBeamButtonLightOnProperty = BindableProperty.Create(nameof(IsHighBeamButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsHighBeamButtonLightOnChanged);
		public bool IsHighBeamButtonLightOn
		{
			get => (bool)GetValue(IsHighBeamButtonLightOnProperty);
			set
			{
				if (IsHighBeamButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsHighBeamButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// High-beam pressed flag, mirrored into the dashboard so the command parameter on the next
		/// click matches what was bound, unless the dashboard changes it itself.
		/// </summary>
		public static readonly BindableProperty IsHighBeamButtonPressedProperty = BindableProperty.Create(nameof(IsHighBeamButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsHighBeamButtonPressedChanged);
		public bool IsHighBeamButtonPressed
		{
			get => (bool)GetValue(IsHighBeamButtonPressedProperty);
			set
			{
				if (IsHighBeamButtonPressed == value)
				{
				    return;
				}
				SetValue(IsHighBeamButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsFogBeamButtonLightOnProperty = BindableProperty.Create(nameof(IsFogBeamButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsFogBeamButtonLightOnChanged);
		public bool IsFogBeamButtonLightOn
		{
			get => (bool)GetValue(IsFogBeamButtonLightOnProperty);
			set
			{
				if (IsFogBeamButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsFogBeamButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsFogBeamButtonPressedProperty = BindableProperty.Create(nameof(IsFogBeamButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsFogBeamButtonPressedChanged);
		public bool IsFogBeamButtonPressed
		{
			get => (bool)GetValue(IsFogBeamButtonPressedProperty);
			set
			{
				if (IsFogBeamButtonPressed == value)
				{
				    return;
				}
				SetValue(IsFogBeamButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Hazard-light lamp. Nothing in this class makes it blink; it simply passes on whatever
		/// boolean is bound.
		/// </summary>
		public static readonly BindableProperty IsHazardLightButtonLightOnProperty = BindableProperty.Create(nameof(IsHazardLightButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsHazardLightButtonLightOnChanged);
		public bool IsHazardLightButtonLightOn
		{
			get => (bool)GetValue(IsHazardLightButtonLightOnProperty);
			set
			{
				if (IsHazardLightButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsHazardLightButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsHazardLightButtonPressedProperty = BindableProperty.Create(nameof(IsHazardLightButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsHazardLightButtonPressedChanged);
		public bool IsHazardLightButtonPressed
		{
			get => (bool)GetValue(IsHazardLightButtonPressedProperty);
			set
			{
				if (IsHazardLightButtonPressed == value)
				{
				    return;
				}
				SetValue(IsHazardLightButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The emergency-light pair follows the same inbound path as the others, through their own
		/// callbacks.
		/// </summary>
		public static readonly BindableProperty IsEmergencyLightButtonLightOnProperty = BindableProperty.Create(nameof(IsEmergencyLightButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsEmergencyLightButtonLightOnChanged);
		public bool IsEmergencyLightButtonLightOn
		{
			get => (bool)GetValue(IsEmergencyLightButtonLightOnProperty);
			set
			{
				if (IsEmergencyLightButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsEmergencyLightButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsEmergencyLightButtonPressedProperty = BindableProperty.Create(nameof(IsEmergencyLightButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsEmergencyLightButtonPressedChanged);
		public bool IsEmergencyLightButtonPressed
		{
			get => (bool)GetValue(IsEmergencyLightButtonPressedProperty);
			set
			{
				if (IsEmergencyLightButtonPressed == value)
				{
				    return;
				}
				SetValue(IsEmergencyLightButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// The property and its callback use the name IsRightDifferentialLightButtonLightOn, and
		/// the dashboard member written is named the same way.
		/// </summary>
		public static readonly BindableProperty IsRightDifferentialLightButtonLightOnProperty = BindableProperty.Create(nameof(IsRightDifferentialLightButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsRightDifferentialLightButtonLightOnChanged);
		public bool IsRightDifferentialLightButtonLightOn
		{
			get => (bool)GetValue(IsRightDifferentialLightButtonLightOnProperty);
			set
			{
				if (IsRightDifferentialLightButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsRightDifferentialLightButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsRightDifferentialButtonPressedProperty = BindableProperty.Create(nameof(IsRightDifferentialButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsRightDifferentialButtonPressedChanged);
		public bool IsRightDifferentialButtonPressed
		{
			get => (bool)GetValue(IsRightDifferentialButtonPressedProperty);
			set
			{
				if (IsRightDifferentialButtonPressed == value)
				{
				    return;
				}
				SetValue(IsRightDifferentialButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Right sign lamp and pressed flags, the last pair. Their callbacks write the dashboard
		/// members of the same names.
		/// </summary>
		public static readonly BindableProperty IsRightSignButtonLightOnProperty = BindableProperty.Create(nameof(IsRightSignButtonLightOn), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsRightSignButtonLightOnChanged);
		public bool IsRightSignButtonLightOn
		{
			get => (bool)GetValue(IsRightSignButtonLightOnProperty);
			set
			{
				if (IsRightSignButtonLightOn == value)
				{
				    return;
				}
				SetValue(IsRightSignButtonLightOnProperty, value);
				OnPropertyChanged();
			}
		}
		public static readonly BindableProperty IsRightSignButtonPressedProperty = BindableProperty.Create(nameof(IsRightSignButtonPressed), typeof(bool), typeof(DashboardUI), default(bool), propertyChanged: IsRightSignButtonPressedChanged);
		public bool IsRightSignButtonPressed
		{
			get => (bool)GetValue(IsRightSignButtonPressedProperty);
			set
			{
				if (IsRightSignButtonPressed == value)
				{
				    return;
				}
				SetValue(IsRightSignButtonPressedProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The base class reaches the wrapped dashboard through this override. It returns the field
		/// itself, so the base class works on the same object the callbacks update.
		/// </summary>
		protected override Component BareComponent => dashboard;

		/// <summary>
		/// This is the shape every callback shares. First it returns early on the guard. Then it
		/// copies the new value into the dashboard. Last, it calls InvalidateSurface, so any redraw
		/// that call leads to reads the updated dashboard.
		/// </summary>
		private static void RunningHoursChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// The == compares the two arguments as object references. The pattern test also binds
			// component, and any bindable that is not a DashboardUI is ignored.
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			// The unboxing cast relies on the property having been registered as int, which is why
			// each callback casts to the type its Create call named.
			component.dashboard.RunningHours = (int)newValue;
			// This comes after the dashboard write. Swapping the two lines could let a redraw show
			// the previous value.
			component.InvalidateSurface();
		}

		/// <summary>
		/// The boolean callbacks from here to IsReverseChanged differ only in the dashboard member
		/// they write and the bool cast.
		/// </summary>
		private static void IsOperatorOnSeatChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsOperatorOnSeat = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsDoorOpenChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsDoorOpen = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsEmergencyBrakeActivatedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsEmergencyBrakeActivated = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsLeftSuspensionAtMaximumPressureChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsLeftSuspensionAtMaximumPressure = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsRightSuspensionAtMaximumPressureChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsRightSuspensionAtMaximumPressure = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsAirConditionerOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsAirConditionerOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsBatteryTooLowChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsBatteryTooLow = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsOilPressureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsOilPressureTooHigh = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsOilTemperatureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsOilTemperatureTooHigh = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsTransmissionTemperatureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsTransmissionTemperatureTooHigh = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsTransmissionPressureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsTransmissionPressureTooHigh = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsNeutralChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsNeutral = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsReverseChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsReverse = (bool)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// The limit callbacks (MaxRpm, MaxSpeed, FuelMaxLevel, MaxTemperature and the thresholds)
		/// forward one number each. Changing a limit does not re-send the current reading, so the
		/// dashboard pairs the new limit with the reading it already holds.
		/// </summary>
		private static void MaxRpmChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.MaxRpm = (int)newValue;
			component.InvalidateSurface();
		}

		private static void MaxSpeedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.MaxSpeed = (int)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// Rpm is written alone. If Rpm and MaxRpm change together, the dashboard sees them in
		/// whatever order the bindings fire, with an invalidate after each.
		/// </summary>
		private static void RpmChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.Rpm = (int)newValue;
			component.InvalidateSurface();
		}

		private static void SpeedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.Speed = (int)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// GraduationsAmount is copied as given, so 0 or a negative count reaches the dashboard
		/// unchanged.
		/// </summary>
		private static void GraduationsAmountChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.GraduationsAmount = (int)newValue;
			component.InvalidateSurface();
		}

		private static void FuelMaxLevelChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.FuelMaxLevel = (int)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// Each FuelLevel change causes its own dashboard write and InvalidateSurface call, so a
		/// rapidly changing level invalidates once per change.
		/// </summary>
		private static void FuelLevelChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.FuelLevel = (int)newValue;
			component.InvalidateSurface();
		}

		private static void FuelLowLevelThresholdChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.FuelLowLevelThreshold = (int)newValue;
			component.InvalidateSurface();
		}

		private static void MaxTemperatureChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.MaxTemperature = (int)newValue;
			component.InvalidateSurface();
		}

		private static void TemperatureChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.Temperature = (int)newValue;
			component.InvalidateSurface();
		}

		private static void HighTemperatureThresholdChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.HighTemperatureThreshold = (int)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// The button callbacks below write lamp and pressed state into the dashboard. They do not
		/// run any command, so a binding that sets IsLeftSignButtonPressed never triggers
		/// LeftSignCommand.
		/// </summary>
		private static void IsLeftSignButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsLeftSignButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// Setting the pressed flag from a binding only changes what the dashboard holds and shows.
		/// Commands run solely from the dashboard's Clicked events.
		/// </summary>
		private static void IsLeftSignButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsLeftSignButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsLeftDifferentialButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsLeftDifferentialButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsLeftDifferentialButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsLeftDifferentialButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsLowBeamButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsLowBeamButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsLowBeamButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsLowBeamButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsHighBeamButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsHighBeamButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsHighBeamButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsHighBeamButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsFogBeamButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsFogBeamButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsFogBeamButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsFogBeamButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsHazardLightButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsHazardLightButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsHazardLightButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsHazardLightButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsEmergencyLightButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsEmergencyLightButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsEmergencyLightButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsEmergencyLightButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// This callback writes dashboard.IsRightDifferentialLightButtonLightOn, keeping the longer
		/// name used by the property.
		/// </summary>
		private static void IsRightDifferentialLightButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsRightDifferentialLightButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsRightDifferentialButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsRightDifferentialButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		private static void IsRightSignButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsRightSignButtonLightOn = (bool)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// This is the last callback. Like the others, it casts newValue to bool and relies on the
		/// registration type to make that cast valid.
		/// </summary>
		private static void IsRightSignButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (oldValue == newValue || bindable is not DashboardUI component)
			{
			    return;
			}
			component.dashboard.IsRightSignButtonPressed = (bool)newValue;
			component.InvalidateSurface();
		}

		/// <summary>
		/// Invoked by the dashboard's LeftSignButtonClicked event. It reads the dashboard's pressed
		/// flag at that moment rather than this class's bindable copy, so the command sees the
		/// state the dashboard holds after its own handling of the click.
		/// </summary>
		private void Dashboard_LeftSignButtonClicked()
		{
			// The null-conditional call makes a click with no bound command do nothing. The bool
			// is boxed into the object parameter of Execute.
			LeftSignCommand?.Execute(dashboard.IsLeftSignButtonPressed);
		}

		private void Dashboard_LeftDifferentialButtonClicked()
		{
			// Runs LeftDifferentialCommand with the dashboard's IsLeftDifferentialButtonPressed.
			// It does nothing when no command is bound.
			LeftDifferentialCommand?.Execute(dashboard.IsLeftDifferentialButtonPressed);
		}

		private void Dashboard_LowBeamButtonClicked()
		{
			// Low-beam clicks go to LowBeamCommand with the dashboard's low-beam pressed flag.
			LowBeamCommand?.Execute(dashboard.IsLowBeamButtonPressed);
		}

		private void Dashboard_HighBeamButtonClicked()
		{
			// The high-beam handler mirrors the others: it reads from the dashboard and then makes
			// one Execute call.
			HighBeamCommand?.Execute(dashboard.IsHighBeamButtonPressed);
		}

		private void Dashboard_FogBeamButtonClicked()
		{
			// The fog-beam click passes IsFogBeamButtonPressed. No CanExecute check is made before
			// Execute.
			FogBeamCommand?.Execute(dashboard.IsFogBeamButtonPressed);
		}

		private void Dashboard_HazardLightButtonClicked()
		{
			// The hazard-light click runs HazardLightCommand with the dashboard's hazard pressed
			// flag.
			HazardLightCommand?.Execute(dashboard.IsHazardLightButtonPressed);
		}

		private void Dashboard_EmergencyLightButtonClicked()
		{
			// The emergency-light click runs EmergencyLightCommand with the dashboard's emergency
			// pressed flag.
			EmergencyLightCommand?.Execute(dashboard.IsEmergencyLightButtonPressed);
		}

		private void Dashboard_RightDifferentialButtonClicked()
		{
			// For the right differential, the parameter comes from
			// IsRightDifferentialButtonPressed, not from the light flag with the longer name.
			RightDifferentialCommand?.Execute(dashboard.IsRightDifferentialButtonPressed);
		}

		private void Dashboard_RightSignButtonClicked()
		{
			// The right sign click is the last of the nine forwarders. Each one reads only its own
			// button's pressed flag.
			RightSignCommand?.Execute(dashboard.IsRightSignButtonPressed);
		}
    }
}
