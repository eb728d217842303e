/*
 * Wraps a WorkManagement drawing component as a MAUI control and exposes the settings of its
 * Worker as bindable properties: section defaults, perspective, zoom, view size and the display
 * toggles. Each scalar property has a static change callback that copies the new value onto
 * WorkManagement.Worker. The three collection properties (Controllers, DeviceWorkings, Shapes)
 * subscribe to the bound ObservableCollection and mirror its adds, removes and resets into the
 * worker. Application_PropertyChanged listens to the worker and to the individual items. Going by
 * property name, it recomposes the drawing or recomputes perspective, zoom or device position, and
 * then redraws. WorkManagement has to exist before a collection is bound, because the collection
 * callbacks reach the worker only through it.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Solribex.Apresentacao.Graficos.GeoWorker;
using Solribex.Apresentacao.Graficos.GeoWorker.Types;
using Solribex.Apresentacao.Graficos.GeoWorker.WorkerSettings;
using Solribex.Drawing.Application;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Maui;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Apresentacao.Graficos.Maui;
/// <summary>
/// Declares no fields of its own. Every value lives in a BindableProperty slot, including
/// WorkManagement, whose Worker is the object that all the callbacks below write to.
/// </summary>
public class WorkerManagementUI : MauiComponent
{
    /// <summary>
    /// The order of assignments matters. WorkManagement is set first, so that its callback
    /// subscribes to the new worker. Controllers is set only after that, because
    /// ControllersPropertyChanged passes items to the worker only while control.WorkManagement is
    /// non-null.
    /// </summary>
    public WorkerManagementUI() : base(true)
    {
        // The target-typed new builds the WorkManagement. Assigning it through the property runs
        // WorkManagementPropertyChanged with a null old value, so only the subscribe half of that
        // callback runs.
        WorkManagement = new(new SkiaDoublePrecisionScreenFactory(), new SkiaImageFactory(), 
            new XamarinFormsOpenShapeFileDialog());
        // Replaces the shared default collection from ControllersProperty with one owned by this
        // control. The callback sees the default as oldValue, detaches from it and clears the
        // worker's controllers, then subscribes to this new, empty collection.
        Controllers = new ObservableCollection<DeviceController>();

        KeepAspectRatio = true;

        // The background is a fixed RGB color set in code. It is not one of the bindable
        // properties of this class.
        BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgb(68, 165, 44);
    }

    /// <summary>
    /// No default is given, so CameraView starts null, and nothing reaches the worker until a
    /// non-null CameraView is set.
    /// </summary>
    public static readonly BindableProperty CameraViewProperty =
    BindableProperty.Create(nameof(CameraView),
        typeof(CameraView),
        typeof(WorkerManagementUI),
        propertyChanged: CameraViewPropertyChanged);

    /// <summary>
    /// Every property below follows this shape. The getter reads the bindable slot. The setter
    /// returns early on an equal value, stores the value with SetValue and raises PropertyChanged
    /// for its name. The worker is updated in the static callback, not in the setter, so a binding
    /// that writes through SetValue directly still reaches the worker.
    /// </summary>
    public CameraView CameraView
    {
        get => (CameraView)GetValue(CameraViewProperty);
        set
        {
            if (CameraView == value) return;
            SetValue(CameraViewProperty, value);
            OnPropertyChanged(nameof(CameraView));
        }
    }

    /// <summary>
    /// Copies only a non-null CameraView to the worker; setting null leaves the worker's previous
    /// camera view in place. When the worker later raises CameraView, Application_PropertyChanged
    /// answers with TryRedraw alone.
    /// </summary>
    private static void CameraViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is CameraView cameraView)
        {
            control.WorkManagement.Worker.CameraView = cameraView;
        }
    }

    /// <summary>
    /// The default is a single collection instance created once when the bindable property is
    /// defined. MAUI does not run propertyChanged for a default value, so the constructor assigns
    /// each control a collection of its own, which the callback subscribes and whose items reach
    /// the worker.
    /// </summary>
    public static readonly BindableProperty ControllersProperty =
    BindableProperty.Create(nameof(Controllers),
        typeof(ObservableCollection<DeviceController>),
        typeof(WorkerManagementUI),
        defaultValue: new ObservableCollection<DeviceController>(),
        propertyChanged: ControllersPropertyChanged);

    /// <summary>
    /// Equals is used instead of the typed check of the scalar properties. ObservableCollection
    /// does not override Equals, so the early return fires only when the same instance is assigned
    /// again. A new collection holding the same items still goes through the full swap in
    /// ControllersPropertyChanged.
    /// </summary>
    public ObservableCollection<DeviceController> Controllers
    {
        get => (ObservableCollection<DeviceController>)GetValue(ControllersProperty);
        set
        {
            if (Equals(Controllers, value)) return;
            SetValue(ControllersProperty, value);
            OnPropertyChanged(nameof(Controllers));
        }
    }

    /// <summary>
    /// Swaps the bound controller collection. The order is fixed: stop listening to the old
    /// collection, detach the item handlers from the worker's copies, and only then clear the
    /// worker. After Clear those items can no longer be reached to unsubscribe. The sub-object
    /// alarm and telemetry handlers that the collection event attached are detached with them.
    /// </summary>
    private static void ControllersPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue)
        {
            // oldValue is matched as INotifyCollectionChanged, so the constructor's assignment
            // also takes this detach-and-clear path, because its old value is the shared default
            // collection. A null old value skips the whole block.
            if (oldValue is INotifyCollectionChanged oldControllers && control != null && control.WorkManagement != null)
            {
                // Removing a delegate that was never added is a no-op for .NET events, so
                // detaching from the shared default collection, which never had this handler, does
                // no harm.
                oldControllers.CollectionChanged -= control.Controllers_CollectionChanged;

                if (control.WorkManagement.Worker.Controllers != null)
                {
                    foreach (var item in control.WorkManagement.Worker.Controllers)
                    {
                        // Each controller carries eight sub-objects whose PropertyChanged events
                        // lead to the ShowTelemetries handlers. These eight lines pair one-to-one
                        // with the += lines in Controllers_CollectionChanged and with its Reset
                        // branch, so adding a sub-object means editing all three places.
                        item.PropertyChanged -= control.Application_PropertyChanged;
                        item.Alarms.PropertyChanged -= control.Alarms_PropertyChanged;
                        item.AlarmsSummarized.PropertyChanged -= control.AlarmsSummarized_PropertyChanged;
                        item.TelemetryContinuos.PropertyChanged -= control.TelemetryContinuos_PropertyChanged;
                        item.TelemetryContinuosSummarized.PropertyChanged -= control.TelemetryContinuosSummarized_PropertyChanged;
                        item.TelemetryPontuals.PropertyChanged -= control.TelemetryPontuals_PropertyChanged;
                        item.TelemetryPontualsSummarized.PropertyChanged -= control.TelemetryPontualsSummarized_PropertyChanged;
                        item.TelemetryIntermittents.PropertyChanged -= control.TelemetryIntermittents_PropertyChanged;
                        item.TelemetryIntermittentsSummarized.PropertyChanged -= control.TelemetryIntermittentsSummarized_PropertyChanged;
                    }
                }

                // The null-conditional call makes a null worker collection a no-op here, matching
                // the null guard on the loop above.
                control.WorkManagement.Worker.Controllers?.Clear();
            }

            // Runs for any ObservableCollection, including an empty one. A null newValue leaves
            // the worker's controllers empty after the clear above and subscribes to nothing.
            if (newValue is ObservableCollection<DeviceController> newControllers && control != null && control.WorkManagement != null)
            {
                newControllers.CollectionChanged += control.Controllers_CollectionChanged;
                // ToArray hands the worker a snapshot of the items present at assignment time.
                // Later adds and removes arrive only through Controllers_CollectionChanged, which
                // was subscribed on the line before.
                control.WorkManagement.Worker.AddRangeDeviceController(newControllers.ToArray());

                if (control.WorkManagement.Worker.Controllers != null)
                {
                    // Attaches Application_PropertyChanged to every controller the worker now
                    // holds. The eight alarm and telemetry handlers are attached only in
                    // Controllers_CollectionChanged, for controllers added to the collection after
                    // this point.
                    foreach (var item in control.WorkManagement.Worker.Controllers)
                        item.PropertyChanged += control.Application_PropertyChanged;
                }
            }

            // Raised whenever old and new differ, even when both branches were skipped, so
            // bindings on Controllers refresh after any swap, including a swap to null.
            control?.OnPropertyChanged(nameof(Controllers));
        }
    }

    /// <summary>
    /// Forwarded to Worker.DeviceWorkingApplyingDefaultColor. A change the worker raises under this
    /// name leads only to TryRedraw in Application_PropertyChanged, with no recomposition.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingApplyingDefaultColorProperty =
    BindableProperty.Create(nameof(DeviceWorkingApplyingDefaultColor),
        typeof(Color),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingApplyingDefaultColorPropertyChanged);

    public Color DeviceWorkingApplyingDefaultColor
    {
        get => (Color)GetValue(DeviceWorkingApplyingDefaultColorProperty);
        set
        {
            if (DeviceWorkingApplyingDefaultColor == value) return;
            SetValue(DeviceWorkingApplyingDefaultColorProperty, value);
            OnPropertyChanged(nameof(DeviceWorkingApplyingDefaultColor));
        }
    }

    /// <summary>
    /// The pattern newValue is Color fails on null, so clearing this property does not reach the
    /// worker, and the worker keeps the last non-null color it was given.
    /// </summary>
    private static void DeviceWorkingApplyingDefaultColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color deviceWorkingApplyingDefaultColor)
        {
            control.WorkManagement.Worker.DeviceWorkingApplyingDefaultColor = deviceWorkingApplyingDefaultColor;
        }
    }

    /// <summary>
    /// The default is 0.0 for a double, and MAUI does not run propertyChanged for a default value,
    /// so the worker keeps its own height until a value is set here.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingApplyingDefaultHeightProperty =
    BindableProperty.Create(nameof(DeviceWorkingApplyingDefaultHeight),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingApplyingDefaultHeightPropertyChanged);

    public double DeviceWorkingApplyingDefaultHeight
    {
        get => (double)GetValue(DeviceWorkingApplyingDefaultHeightProperty);
        set
        {
            if (DeviceWorkingApplyingDefaultHeight == value) return;
            SetValue(DeviceWorkingApplyingDefaultHeightProperty, value);
            OnPropertyChanged(nameof(DeviceWorkingApplyingDefaultHeight));
        }
    }

    private static void DeviceWorkingApplyingDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // oldValue != newValue compares two object references, and each boxed double is a separate
        // object, so this test does not by itself filter equal numbers. For example, an old 1.5
        // and a new 1.5 boxed separately both pass. The typed == in the setter is the check that
        // compares the numbers.
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double deviceWorkingApplyingDefaultHeight)
        {
            control.WorkManagement.Worker.DeviceWorkingApplyingDefaultHeight = deviceWorkingApplyingDefaultHeight;
        }
    }

    /// <summary>
    /// Forwarded as an int. Zero is the unset default and is not sent to the worker at creation. A
    /// change raised under this name leads only to TryRedraw.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingApplyingDefaultSectionsProperty =
    BindableProperty.Create(nameof(DeviceWorkingApplyingDefaultSections),
        typeof(int),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingApplyingDefaultSectionsPropertyChanged);

    public int DeviceWorkingApplyingDefaultSections
    {
        get => (int)GetValue(DeviceWorkingApplyingDefaultSectionsProperty);
        set
        {
            if (DeviceWorkingApplyingDefaultSections == value) return;
            SetValue(DeviceWorkingApplyingDefaultSectionsProperty, value);
            OnPropertyChanged(nameof(DeviceWorkingApplyingDefaultSections));
        }
    }

    private static void DeviceWorkingApplyingDefaultSectionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is int deviceWorkingApplyingDefaultSections)
        {
            control.WorkManagement.Worker.DeviceWorkingApplyingDefaultSections = deviceWorkingApplyingDefaultSections;
        }
    }

    /// <summary>
    /// The property and the worker member share the spelling DeviceWorkingApplyingDefaultWidtht,
    /// and Application_PropertyChanged matches on nameof of this property. Renaming one side
    /// without the other stops the redraw for width changes.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingApplyingDefaultWidthtProperty =
    BindableProperty.Create(nameof(DeviceWorkingApplyingDefaultWidtht),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingApplyingDefaultWidthtPropertyChanged);

    public double DeviceWorkingApplyingDefaultWidtht
    {
        get => (double)GetValue(DeviceWorkingApplyingDefaultWidthtProperty);
        set
        {
            if (DeviceWorkingApplyingDefaultWidtht == value) return;
            SetValue(DeviceWorkingApplyingDefaultWidthtProperty, value);
            OnPropertyChanged(nameof(DeviceWorkingApplyingDefaultWidtht));
        }
    }

    private static void DeviceWorkingApplyingDefaultWidthtPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double deviceWorkingApplyingDefaultWidtht)
        {
            control.WorkManagement.Worker.DeviceWorkingApplyingDefaultWidtht = deviceWorkingApplyingDefaultWidtht;
        }
    }

    /// <summary>
    /// Forwarded to Worker.DeviceWorkingApplyingDefaultWorkColor. Like the other color properties,
    /// a change under this name is followed only by TryRedraw.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingApplyingDefaultWorkColorProperty =
    BindableProperty.Create(nameof(DeviceWorkingApplyingDefaultWorkColor),
        typeof(Color),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingApplyingDefaultWorkColorPropertyChanged);

    public Color DeviceWorkingApplyingDefaultWorkColor
    {
        get => (Color)GetValue(DeviceWorkingApplyingDefaultWorkColorProperty);
        set
        {
            if (DeviceWorkingApplyingDefaultWorkColor == value) return;
            SetValue(DeviceWorkingApplyingDefaultWorkColorProperty, value);
            OnPropertyChanged(nameof(DeviceWorkingApplyingDefaultWorkColor));
        }
    }

    private static void DeviceWorkingApplyingDefaultWorkColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color deviceWorkingApplyingDefaultWorkColor)
        {
            control.WorkManagement.Worker.DeviceWorkingApplyingDefaultWorkColor = deviceWorkingApplyingDefaultWorkColor;
        }
    }

    /// <summary>
    /// Separate from DeviceWorkingApplyingDefaultHeight. Each is forwarded to its own worker
    /// member, and both lead only to TryRedraw.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingDefaultHeightProperty =
    BindableProperty.Create(nameof(DeviceWorkingDefaultHeight),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingDefaultHeightPropertyChanged);

    public double DeviceWorkingDefaultHeight
    {
        get => (double)GetValue(DeviceWorkingDefaultHeightProperty);
        set
        {
            if (DeviceWorkingDefaultHeight == value) return;
            SetValue(DeviceWorkingDefaultHeightProperty, value);
            OnPropertyChanged(nameof(DeviceWorkingDefaultHeight));
        }
    }

    private static void DeviceWorkingDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double deviceWorkingDefaultHeight)
        {
            control.WorkManagement.Worker.DeviceWorkingDefaultHeight = deviceWorkingDefaultHeight;
        }
    }

    /// <summary>
    /// Forwarded independently of DeviceWorkingDefaultHeight, so setting the width alone leaves the
    /// worker's height untouched.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingDefaultWidthProperty =
    BindableProperty.Create(nameof(DeviceWorkingDefaultWidth),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingDefaultWidthPropertyChanged);

    public double DeviceWorkingDefaultWidth
    {
        get => (double)GetValue(DeviceWorkingDefaultWidthProperty);
        set
        {
            if (DeviceWorkingDefaultWidth == value) return;
            SetValue(DeviceWorkingDefaultWidthProperty, value);
            OnPropertyChanged(nameof(DeviceWorkingDefaultWidth));
        }
    }

    private static void DeviceWorkingDefaultWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double deviceWorkingDefaultWidth)
        {
            control.WorkManagement.Worker.DeviceWorkingDefaultWidth = deviceWorkingDefaultWidth;
        }
    }

    /// <summary>
    /// Unlike Controllers, this collection is not created in the constructor, so DeviceWorkings
    /// stays null until the host binds or sets one. While it is null or empty, the collection
    /// handlers skip ComposeDrawing.
    /// </summary>
    public static readonly BindableProperty DeviceWorkingsProperty =
    BindableProperty.Create(nameof(DeviceWorkings),
        typeof(ObservableCollection<DeviceWorking>),
        typeof(WorkerManagementUI),
        propertyChanged: DeviceWorkingsPropertyChanged);

    public ObservableCollection<DeviceWorking> DeviceWorkings
    {
        get => (ObservableCollection<DeviceWorking>)GetValue(DeviceWorkingsProperty);
        set
        {
            if (Equals(DeviceWorkings, value)) return;
            SetValue(DeviceWorkingsProperty, value);
            OnPropertyChanged(nameof(DeviceWorkings));
        }
    }

    /// <summary>
    /// Keeps the same order as ControllersPropertyChanged: detach from the old collection, unhook
    /// the worker's items, clear, subscribe to the new collection, add the range, hook the items.
    /// Device workings carry no sub-objects, so only Application_PropertyChanged moves from the old
    /// items to the new ones.
    /// </summary>
    private static void DeviceWorkingsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue)
        {
            if (oldValue is INotifyCollectionChanged oldDeviceWorkings && control != null && control.WorkManagement != null)
            {
                oldDeviceWorkings.CollectionChanged -= control.DeviceWorkings_CollectionChanged;

                if (control.WorkManagement.Worker.DeviceWorkings != null)
                {
                    foreach (var item in control.WorkManagement.Worker.DeviceWorkings)
                        item.PropertyChanged -= control.Application_PropertyChanged;
                }

                // Clear runs after the unhook loop. Once the worker's device workings are cleared,
                // they can no longer be reached to detach their handlers.
                control.WorkManagement.Worker.DeviceWorkings?.Clear();
            }

            if (newValue is ObservableCollection<DeviceWorking> newDeviceWorkings && control != null && control.WorkManagement != null)
            {
                newDeviceWorkings.CollectionChanged += control.DeviceWorkings_CollectionChanged;
                // ToArray copies the current items into the worker in one call. Later changes are
                // handled item by item in DeviceWorkings_CollectionChanged.
                control.WorkManagement.Worker.AddRangeDeviceWorking(newDeviceWorkings.ToArray());

                if (control.WorkManagement.Worker.DeviceWorkings != null)
                {
                    // This handler lets a device working that raises Latitude, Longitude or
                    // Heading be repositioned through ChangeDeviceWorkingPosition in
                    // Application_PropertyChanged.
                    foreach (var item in control.WorkManagement.Worker.DeviceWorkings)
                        item.PropertyChanged += control.Application_PropertyChanged;
                }
            }

            control?.OnPropertyChanged(nameof(DeviceWorkings));
        }
    }

    /// <summary>
    /// Forwarded to Worker.DrawShapeEdges. Application_PropertyChanged answers this name with
    /// TryRedraw alone, not ComposeDrawing.
    /// </summary>
    public static readonly BindableProperty DrawShapeEdgesProperty =
    BindableProperty.Create(nameof(DrawShapeEdges),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: DrawShapeEdgesPropertyChanged);

    public bool DrawShapeEdges
    {
        get => (bool)GetValue(DrawShapeEdgesProperty);
        set
        {
            if (DrawShapeEdges == value) return;
            SetValue(DrawShapeEdgesProperty, value);
            OnPropertyChanged(nameof(DrawShapeEdges));
        }
    }

    private static void DrawShapeEdgesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool drawShapeEdges)
        {
            control.WorkManagement.Worker.DrawShapeEdges = drawShapeEdges;
        }
    }

    /// <summary>
    /// Forwarded to Worker.DrawSquareGrid. Like DrawShapeEdges, a change under this name only
    /// triggers TryRedraw.
    /// </summary>
    public static readonly BindableProperty DrawSquareGridProperty =
    BindableProperty.Create(nameof(DrawSquareGrid),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: DrawSquareGridPropertyChanged);

    public bool DrawSquareGrid
    {
        get => (bool)GetValue(DrawSquareGridProperty);
        set
        {
            if (DrawSquareGrid == value) return;
            SetValue(DrawSquareGridProperty, value);
            OnPropertyChanged(nameof(DrawSquareGrid));
        }
    }

    private static void DrawSquareGridPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool drawSquareGrid)
        {
            control.WorkManagement.Worker.DrawSquareGrid = drawSquareGrid;
        }
    }

    /// <summary>
    /// Forwarded to Worker.JoystickPosition. A change raised under this name is followed by
    /// TryRedraw only.
    /// </summary>
    public static readonly BindableProperty JoystickPositionProperty =
    BindableProperty.Create(nameof(JoystickPosition),
        typeof(JoystickPosition),
        typeof(WorkerManagementUI),
        propertyChanged: JoystickPositionPropertyChanged);

    public JoystickPosition JoystickPosition
    {
        get => (JoystickPosition)GetValue(JoystickPositionProperty);
        set
        {
            if (JoystickPosition == value) return;
            SetValue(JoystickPositionProperty, value);
            OnPropertyChanged(nameof(JoystickPosition));
        }
    }

    private static void JoystickPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is JoystickPosition joystickPosition)
        {
            control.WorkManagement.Worker.JoystickPosition = joystickPosition;
        }
    }

    /// <summary>
    /// Unlike PerspectiveValue, PerspectiveValueMin and PerspectiveValueMax, this name leads only
    /// to TryRedraw, not to SetPerspective.
    /// </summary>
    public static readonly BindableProperty PerspectiveIncrementProperty =
    BindableProperty.Create(nameof(PerspectiveIncrement),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: PerspectiveIncrementPropertyChanged);

    public double PerspectiveIncrement
    {
        get => (double)GetValue(PerspectiveIncrementProperty);
        set
        {
            if (PerspectiveIncrement == value) return;
            SetValue(PerspectiveIncrementProperty, value);
            OnPropertyChanged(nameof(PerspectiveIncrement));
        }
    }

    private static void PerspectiveIncrementPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double perspectiveIncrement)
        {
            control.WorkManagement.Worker.PerspectiveIncrement = perspectiveIncrement;
        }
    }

    /// <summary>
    /// When the worker raises this name, Application_PropertyChanged calls SetPerspective before
    /// TryRedraw, so the redraw follows the perspective that was just set.
    /// </summary>
    public static readonly BindableProperty PerspectiveValueProperty =
    BindableProperty.Create(nameof(PerspectiveValue),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: PerspectiveValuePropertyChanged);

    public double PerspectiveValue
    {
        get => (double)GetValue(PerspectiveValueProperty);
        set
        {
            if (PerspectiveValue == value) return;
            SetValue(PerspectiveValueProperty, value);
            OnPropertyChanged(nameof(PerspectiveValue));
        }
    }

    private static void PerspectiveValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double perspectiveValue)
        {
            control.WorkManagement.Worker.PerspectiveValue = perspectiveValue;
        }
    }

    /// <summary>
    /// Forwarded to the worker as given. A change raised under this name also runs SetPerspective
    /// and then TryRedraw.
    /// </summary>
    public static readonly BindableProperty PerspectiveValueMaxProperty =
    BindableProperty.Create(nameof(PerspectiveValueMax),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: PerspectiveValueMaxPropertyChanged);

    public double PerspectiveValueMax
    {
        get => (double)GetValue(PerspectiveValueMaxProperty);
        set
        {
            if (PerspectiveValueMax == value) return;
            SetValue(PerspectiveValueMaxProperty, value);
            OnPropertyChanged(nameof(PerspectiveValueMax));
        }
    }

    private static void PerspectiveValueMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double perspectiveValueMax)
        {
            control.WorkManagement.Worker.PerspectiveValueMax = perspectiveValueMax;
        }
    }

    /// <summary>
    /// Forwarded independently of PerspectiveValueMax. It shares the same
    /// SetPerspective-then-redraw branch in Application_PropertyChanged.
    /// </summary>
    public static readonly BindableProperty PerspectiveValueMinProperty =
    BindableProperty.Create(nameof(PerspectiveValueMin),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: PerspectiveValueMinPropertyChanged);

    public double PerspectiveValueMin
    {
        get => (double)GetValue(PerspectiveValueMinProperty);
        set
        {
            if (PerspectiveValueMin == value) return;
            SetValue(PerspectiveValueMinProperty, value);
            OnPropertyChanged(nameof(PerspectiveValueMin));
        }
    }

    private static void PerspectiveValueMinPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double perspectiveValueMin)
        {
            control.WorkManagement.Worker.PerspectiveValueMin = perspectiveValueMin;
        }
    }

    /// <summary>
    /// Forwarded as an int. Zero is the unset default, and a change under this name leads only to
    /// TryRedraw.
    /// </summary>
    public static readonly BindableProperty PointsToRecoverVisibleEdgesProperty =
    BindableProperty.Create(nameof(PointsToRecoverVisibleEdges),
        typeof(int),
        typeof(WorkerManagementUI),
        propertyChanged: PointsToRecoverVisibleEdgesPropertyChanged);

    public int PointsToRecoverVisibleEdges
    {
        get => (int)GetValue(PointsToRecoverVisibleEdgesProperty);
        set
        {
            if (PointsToRecoverVisibleEdges == value) return;
            SetValue(PointsToRecoverVisibleEdgesProperty, value);
            OnPropertyChanged(nameof(PointsToRecoverVisibleEdges));
        }
    }

    private static void PointsToRecoverVisibleEdgesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is int pointsToRecoverVisibleEdges)
        {
            control.WorkManagement.Worker.PointsToRecoverVisibleEdges = pointsToRecoverVisibleEdges;
        }
    }

    /// <summary>
    /// Each of the six SectionDefault properties is forwarded to the worker member of the same name
    /// and leads only to TryRedraw. A change raised under the name Section, by contrast, recomposes
    /// the drawing.
    /// </summary>
    public static readonly BindableProperty SectionDefaultActiveColorProperty =
    BindableProperty.Create(nameof(SectionDefaultActiveColor),
        typeof(Color),
        typeof(WorkerManagementUI),
        propertyChanged: SectionDefaultActiveColorPropertyChanged);

    public Color SectionDefaultActiveColor
    {
        get => (Color)GetValue(SectionDefaultActiveColorProperty);
        set
        {
            if (SectionDefaultActiveColor == value) return;
            SetValue(SectionDefaultActiveColorProperty, value);
            OnPropertyChanged(nameof(SectionDefaultActiveColor));
        }
    }

    private static void SectionDefaultActiveColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color sectionDefaultActiveColor)
        {
            control.WorkManagement.Worker.SectionDefaultActiveColor = sectionDefaultActiveColor;
        }
    }

    /// <summary>
    /// Forwarded to Worker.SectionDefaultHeight. A change under this name only triggers TryRedraw.
    /// </summary>
    public static readonly BindableProperty SectionDefaultHeightProperty =
    BindableProperty.Create(nameof(SectionDefaultHeight),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: SectionDefaultHeightPropertyChanged);

    public double SectionDefaultHeight
    {
        get => (double)GetValue(SectionDefaultHeightProperty);
        set
        {
            if (SectionDefaultHeight == value) return;
            SetValue(SectionDefaultHeightProperty, value);
            OnPropertyChanged(nameof(SectionDefaultHeight));
        }
    }

    private static void SectionDefaultHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double sectionDefaultHeight)
        {
            control.WorkManagement.Worker.SectionDefaultHeight = sectionDefaultHeight;
        }
    }

    /// <summary>
    /// The inactive counterpart of SectionDefaultActiveColor. A null value fails the Color pattern
    /// in the callback and is not forwarded.
    /// </summary>
    public static readonly BindableProperty SectionDefaultInactiveColorProperty =
    BindableProperty.Create(nameof(SectionDefaultInactiveColor),
        typeof(Color),
        typeof(WorkerManagementUI),
        propertyChanged: SectionDefaultInactiveColorPropertyChanged);

    public Color SectionDefaultInactiveColor
    {
        get => (Color)GetValue(SectionDefaultInactiveColorProperty);
        set
        {
            if (SectionDefaultInactiveColor == value) return;
            SetValue(SectionDefaultInactiveColorProperty, value);
            OnPropertyChanged(nameof(SectionDefaultInactiveColor));
        }
    }

    private static void SectionDefaultInactiveColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color sectionDefaultInactiveColor)
        {
            control.WorkManagement.Worker.SectionDefaultInactiveColor = sectionDefaultInactiveColor;
        }
    }

    /// <summary>
    /// Forwarded to Worker.SectionDefaultVerticalOffset as given. The unset default is 0.0, which
    /// the callback never sends at creation.
    /// </summary>
    public static readonly BindableProperty SectionDefaultVerticalOffsetProperty =
    BindableProperty.Create(nameof(SectionDefaultVerticalOffset),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: SectionDefaultVerticalOffsetPropertyChanged);

    public double SectionDefaultVerticalOffset
    {
        get => (double)GetValue(SectionDefaultVerticalOffsetProperty);
        set
        {
            if (SectionDefaultVerticalOffset == value) return;
            SetValue(SectionDefaultVerticalOffsetProperty, value);
            OnPropertyChanged(nameof(SectionDefaultVerticalOffset));
        }
    }

    private static void SectionDefaultVerticalOffsetPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double sectionDefaultVerticalOffset)
        {
            control.WorkManagement.Worker.SectionDefaultVerticalOffset = sectionDefaultVerticalOffset;
        }
    }

    /// <summary>
    /// Forwarded to Worker.SectionDefaultWidth independently of SectionDefaultHeight. Either change
    /// is followed by TryRedraw only.
    /// </summary>
    public static readonly BindableProperty SectionDefaultWidthProperty =
    BindableProperty.Create(nameof(SectionDefaultWidth),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: SectionDefaultWidthPropertyChanged);

    public double SectionDefaultWidth
    {
        get => (double)GetValue(SectionDefaultWidthProperty);
        set
        {
            if (SectionDefaultWidth == value) return;
            SetValue(SectionDefaultWidthProperty, value);
            OnPropertyChanged(nameof(SectionDefaultWidth));
        }
    }

    private static void SectionDefaultWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double sectionDefaultWidth)
        {
            control.WorkManagement.Worker.SectionDefaultWidth = sectionDefaultWidth;
        }
    }

    /// <summary>
    /// Forwarded to Worker.SectionDefaultWorkColor. Like the other section colors, it is followed
    /// by a redraw without recomposition.
    /// </summary>
    public static readonly BindableProperty SectionDefaultWorkColorProperty =
    BindableProperty.Create(nameof(SectionDefaultWorkColor),
        typeof(Color),
        typeof(WorkerManagementUI),
        propertyChanged: SectionDefaultWorkColorPropertyChanged);

    public Color SectionDefaultWorkColor
    {
        get => (Color)GetValue(SectionDefaultWorkColorProperty);
        set
        {
            if (SectionDefaultWorkColor == value) return;
            SetValue(SectionDefaultWorkColorProperty, value);
            OnPropertyChanged(nameof(SectionDefaultWorkColor));
        }
    }

    private static void SectionDefaultWorkColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is Color sectionDefaultWorkColor)
        {
            control.WorkManagement.Worker.SectionDefaultWorkColor = sectionDefaultWorkColor;
        }
    }

    /// <summary>
    /// Forwarded to Worker.SectionShowManagementBar. A change under this name leads to TryRedraw
    /// only.
    /// </summary>
    public static readonly BindableProperty SectionShowManagementBarProperty =
    BindableProperty.Create(nameof(SectionShowManagementBar),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: SectionShowManagementBarPropertyChanged);

    public bool SectionShowManagementBar
    {
        get => (bool)GetValue(SectionShowManagementBarProperty);
        set
        {
            if (SectionShowManagementBar == value) return;
            SetValue(SectionShowManagementBarProperty, value);
            OnPropertyChanged(nameof(SectionShowManagementBar));
        }
    }

    private static void SectionShowManagementBarPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool sectionShowManagementBar)
        {
            control.WorkManagement.Worker.SectionShowManagementBar = sectionShowManagementBar;
        }
    }

    /// <summary>
    /// No default is given, as with DeviceWorkings. While Shapes is null or empty,
    /// Shapes_CollectionChanged updates the worker but skips ComposeDrawing.
    /// </summary>
    public static readonly BindableProperty ShapesProperty =
    BindableProperty.Create(nameof(Shapes),
        typeof(ObservableCollection<ShapeGraph>),
        typeof(WorkerManagementUI),
        propertyChanged: ShapesPropertyChanged);

    public ObservableCollection<ShapeGraph> Shapes
    {
        get => (ObservableCollection<ShapeGraph>)GetValue(ShapesProperty);
        set
        {
            if (Equals(Shapes, value)) return;
            SetValue(ShapesProperty, value);
            OnPropertyChanged(nameof(Shapes));
        }
    }

    /// <summary>
    /// Keeps the same order as the other collection swaps: the old collection and the worker's
    /// shapes are released and cleared before the new collection is subscribed and copied in.
    /// </summary>
    private static void ShapesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue)
        {
            if (oldValue is INotifyCollectionChanged oldShapes && control != null && control.WorkManagement != null)
            {
                oldShapes.CollectionChanged -= control.Shapes_CollectionChanged;

                if (control.WorkManagement.Worker.Shapes != null)
                {
                    foreach (var item in control.WorkManagement.Worker.Shapes)
                        item.PropertyChanged -= control.Application_PropertyChanged;
                }

                // A property swap empties the worker with Clear, while a Reset raised by the
                // collection goes through ResetShapeGraph in Shapes_CollectionChanged.
                control.WorkManagement.Worker.Shapes?.Clear();
            }

            if (newValue is ObservableCollection<ShapeGraph> newShapes && control != null && control.WorkManagement != null)
            {
                newShapes.CollectionChanged += control.Shapes_CollectionChanged;
                // ToArray takes a snapshot of the shapes present now, and each shape then receives
                // Application_PropertyChanged, which reacts to Latitude, Longitude and Heading by
                // repositioning.
                control.WorkManagement.Worker.AddRangeShapeGraph(newShapes.ToArray());

                if (control.WorkManagement.Worker.Shapes != null)
                {
                    foreach (var item in control.WorkManagement.Worker.Shapes)
                        item.PropertyChanged += control.Application_PropertyChanged;
                }
            }

            control?.OnPropertyChanged(nameof(Shapes));
        }
    }

    public static readonly BindableProperty SelectedVehicleProperty =
    BindableProperty.Create(nameof(SelectedVehicle),
        typeof(DeviceWorking),
        typeof(WorkerManagementUI),
        propertyChanged: SelectedVehiclePropertyChanged);

    public DeviceWorking SelectedVehicle
    {
        get => (DeviceWorking)GetValue(SelectedVehicleProperty);
        set
        {
            if (Equals(SelectedVehicle, value)) return;
            SetValue(SelectedVehicleProperty, value);
            OnPropertyChanged(nameof(SelectedVehicle));
        }
    }

    private static void SelectedVehiclePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is DeviceWorking selectedVehicle)
        {
        }
    }

    /// <summary>
    /// Forwarded to Worker.ShowDeviceWorkings. Application_PropertyChanged answers this name with
    /// TryRedraw only.
    /// </summary>
    public static readonly BindableProperty ShowDeviceWorkingsProperty =
    BindableProperty.Create(nameof(ShowDeviceWorkings),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowDeviceWorkingsPropertyChanged);

    public bool ShowDeviceWorkings
    {
        get => (bool)GetValue(ShowDeviceWorkingsProperty);
        set
        {
            if (ShowDeviceWorkings == value) return;
            SetValue(ShowDeviceWorkingsProperty, value);
            OnPropertyChanged(nameof(ShowDeviceWorkings));
        }
    }

    private static void ShowDeviceWorkingsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showDeviceWorkings)
        {
            control.WorkManagement.Worker.ShowDeviceWorkings = showDeviceWorkings;
        }
    }

    /// <summary>
    /// No branch in Application_PropertyChanged matches ShowAlarm, so a change the worker raises
    /// under this name causes no redraw from this control. The value is only forwarded.
    /// </summary>
    public static readonly BindableProperty ShowAlarmProperty =
    BindableProperty.Create(nameof(ShowAlarm),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowAlarmPropertyChanged);

    public bool ShowAlarm
    {
        get => (bool)GetValue(ShowAlarmProperty);
        set
        {
            if (ShowAlarm == value) return;
            SetValue(ShowAlarmProperty, value);
            OnPropertyChanged(nameof(ShowAlarm));
        }
    }

    private static void ShowAlarmPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showAlarm)
        {
            control.WorkManagement.Worker.ShowAlarm = showAlarm;
        }
    }

    /// <summary>
    /// Like ShowAlarm, this flag is only forwarded to the worker and has no branch of its own in
    /// Application_PropertyChanged.
    /// </summary>
    public static readonly BindableProperty ShowAlarmSummarizedProperty =
    BindableProperty.Create(nameof(ShowAlarmSummarized),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowAlarmSummarizedPropertyChanged);

    public bool ShowAlarmSummarized
    {
        get => (bool)GetValue(ShowAlarmSummarizedProperty);
        set
        {
            if (ShowAlarmSummarized == value) return;
            SetValue(ShowAlarmSummarizedProperty, value);
            OnPropertyChanged(nameof(ShowAlarmSummarized));
        }
    }

    private static void ShowAlarmSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showAlarmSummarized)
        {
            control.WorkManagement.Worker.ShowAlarmSummarized = showAlarmSummarized;
        }
    }

    /// <summary>
    /// Forwarded to Worker.ShowShapeList. A change under this name leads to TryRedraw only.
    /// </summary>
    public static readonly BindableProperty ShowShapeListProperty =
    BindableProperty.Create(nameof(ShowShapeList),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowShapeListPropertyChanged);

    public bool ShowShapeList
    {
        get => (bool)GetValue(ShowShapeListProperty);
        set
        {
            if (ShowShapeList == value) return;
            SetValue(ShowShapeListProperty, value);
            OnPropertyChanged(nameof(ShowShapeList));
        }
    }

    private static void ShowShapeListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showShapeList)
        {
            control.WorkManagement.Worker.ShowShapeList = showShapeList;
        }
    }

    /// <summary>
    /// Works together with ViewOptionsPosition. Both are forwarded independently, and each is
    /// followed by TryRedraw alone.
    /// </summary>
    public static readonly BindableProperty ShowViewOptionsProperty =
    BindableProperty.Create(nameof(ShowViewOptions),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowViewOptionsPropertyChanged);

    public bool ShowViewOptions
    {
        get => (bool)GetValue(ShowViewOptionsProperty);
        set
        {
            if (ShowViewOptions == value) return;
            SetValue(ShowViewOptionsProperty, value);
            OnPropertyChanged(nameof(ShowViewOptions));
        }
    }

    private static void ShowViewOptionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showViewOptions)
        {
            control.WorkManagement.Worker.ShowViewOptions = showViewOptions;
        }
    }

    /// <summary>
    /// None of the six ShowTelemetry flags has a branch in Application_PropertyChanged. Each is
    /// only copied onto the worker member of the same name.
    /// </summary>
    public static readonly BindableProperty ShowTelemetryContinuosProperty =
    BindableProperty.Create(nameof(ShowTelemetryContinuos),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowTelemetryContinuosPropertyChanged);

    public bool ShowTelemetryContinuos
    {
        get => (bool)GetValue(ShowTelemetryContinuosProperty);
        set
        {
            if (ShowTelemetryContinuos == value) return;
            SetValue(ShowTelemetryContinuosProperty, value);
            OnPropertyChanged(nameof(ShowTelemetryContinuos));
        }
    }

    private static void ShowTelemetryContinuosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showTelemetryContinuos)
        {
            control.WorkManagement.Worker.ShowTelemetryContinuos = showTelemetryContinuos;
        }
    }

    /// <summary>
    /// Spelled Intemittent here and on the worker, while the collection handlers use Intermittents.
    /// Each spelling has to be matched exactly when wiring new members.
    /// </summary>
    public static readonly BindableProperty ShowTelemetryIntemittentProperty =
    BindableProperty.Create(nameof(ShowTelemetryIntemittent),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowTelemetryIntemittentPropertyChanged);

    public bool ShowTelemetryIntemittent
    {
        get => (bool)GetValue(ShowTelemetryIntemittentProperty);
        set
        {
            if (ShowTelemetryIntemittent == value) return;
            SetValue(ShowTelemetryIntemittentProperty, value);
            OnPropertyChanged(nameof(ShowTelemetryIntemittent));
        }
    }

    private static void ShowTelemetryIntemittentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showTelemetryIntemittent)
        {
            control.WorkManagement.Worker.ShowTelemetryIntemittent = showTelemetryIntemittent;
        }
    }

    /// <summary>
    /// Forwarded to Worker.ShowTelemetryPontual. A null or non-bool value fails the pattern and is
    /// not sent.
    /// </summary>
    public static readonly BindableProperty ShowTelemetryPontualProperty =
    BindableProperty.Create(nameof(ShowTelemetryPontual),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowTelemetryPontualPropertyChanged);

    public bool ShowTelemetryPontual
    {
        get => (bool)GetValue(ShowTelemetryPontualProperty);
        set
        {
            if (ShowTelemetryPontual == value) return;
            SetValue(ShowTelemetryPontualProperty, value);
            OnPropertyChanged(nameof(ShowTelemetryPontual));
        }
    }

    private static void ShowTelemetryPontualPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showTelemetryPontual)
        {
            control.WorkManagement.Worker.ShowTelemetryPontual = showTelemetryPontual;
        }
    }

    /// <summary>
    /// The summarized counterpart of ShowTelemetryContinuos. The two are forwarded independently of
    /// each other.
    /// </summary>
    public static readonly BindableProperty ShowTelemetryContinuosSummarizedProperty =
    BindableProperty.Create(nameof(ShowTelemetryContinuosSummarized),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowTelemetryContinuosSummarizedPropertyChanged);

    public bool ShowTelemetryContinuosSummarized
    {
        get => (bool)GetValue(ShowTelemetryContinuosSummarizedProperty);
        set
        {
            if (ShowTelemetryContinuosSummarized == value) return;
            SetValue(ShowTelemetryContinuosSummarizedProperty, value);
            OnPropertyChanged(nameof(ShowTelemetryContinuosSummarized));
        }
    }

    private static void ShowTelemetryContinuosSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showTelemetryContinuosSummarized)
        {
            control.WorkManagement.Worker.ShowTelemetryContinuosSummarized = showTelemetryContinuosSummarized;
        }
    }

    public static readonly BindableProperty ShowTelemetryIntemittentSummarizedProperty =
    BindableProperty.Create(nameof(ShowTelemetryIntemittentSummarized),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowTelemetryIntemittentSummarizedPropertyChanged);

    public bool ShowTelemetryIntemittentSummarized
    {
        get => (bool)GetValue(ShowTelemetryIntemittentSummarizedProperty);
        set
        {
            if (ShowTelemetryIntemittentSummarized == value) return;
            SetValue(ShowTelemetryIntemittentSummarizedProperty, value);
            OnPropertyChanged(nameof(ShowTelemetryIntemittentSummarized));
        }
    }

    private static void ShowTelemetryIntemittentSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showTelemetryIntemittentSummarized)
        {
            control.WorkManagement.Worker.ShowTelemetryIntemittentSummarized = showTelemetryIntemittentSummarized;
        }
    }

    public static readonly BindableProperty ShowTelemetryPontualSummarizedProperty =
    BindableProperty.Create(nameof(ShowTelemetryPontualSummarized),
        typeof(bool),
        typeof(WorkerManagementUI),
        propertyChanged: ShowTelemetryPontualSummarizedPropertyChanged);

    public bool ShowTelemetryPontualSummarized
    {
        get => (bool)GetValue(ShowTelemetryPontualSummarizedProperty);
        set
        {
            if (ShowTelemetryPontualSummarized == value) return;
            SetValue(ShowTelemetryPontualSummarizedProperty, value);
            OnPropertyChanged(nameof(ShowTelemetryPontualSummarized));
        }
    }

    private static void ShowTelemetryPontualSummarizedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is bool showTelemetryPontualSummarized)
        {
            control.WorkManagement.Worker.ShowTelemetryPontualSummarized = showTelemetryPontualSummarized;
        }
    }

    /// <summary>
    /// One of four names, together with Section, DeviceWorkings and Shapes, for which
    /// Application_PropertyChanged calls ComposeDrawing before TryRedraw.
    /// </summary>
    public static readonly BindableProperty SimulationTypeProperty =
    BindableProperty.Create(nameof(SimulationType),
        typeof(SimulationType),
        typeof(WorkerManagementUI),
        propertyChanged: SimulationTypePropertyChanged);

    public SimulationType SimulationType
    {
        get => (SimulationType)GetValue(SimulationTypeProperty);
        set
        {
            if (SimulationType == value) return;
            SetValue(SimulationTypeProperty, value);
            OnPropertyChanged(nameof(SimulationType));
        }
    }

    private static void SimulationTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is SimulationType simulationType)
        {
            control.WorkManagement.Worker.SimulationType = simulationType;
        }
    }

    /// <summary>
    /// When the worker raises ViewHeight or ViewWidth, Application_PropertyChanged recomputes the
    /// zoom through CalculateZoom before redrawing.
    /// </summary>
    public static readonly BindableProperty ViewHeightProperty =
    BindableProperty.Create(nameof(ViewHeight),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: ViewHeightPropertyChanged);

    public double ViewHeight
    {
        get => (double)GetValue(ViewHeightProperty);
        set
        {
            if (ViewHeight == value) return;
            SetValue(ViewHeightProperty, value);
            OnPropertyChanged(nameof(ViewHeight));
        }
    }

    private static void ViewHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double viewHeight)
        {
            control.WorkManagement.Worker.ViewHeight = viewHeight;
        }
    }

    /// <summary>
    /// ViewMode shares the SetPerspective-then-TryRedraw branch with the three perspective values.
    /// </summary>
    public static readonly BindableProperty ViewModeProperty =
    BindableProperty.Create(nameof(ViewMode),
        typeof(ViewMode),
        typeof(WorkerManagementUI),
        propertyChanged: ViewModePropertyChanged);

    public ViewMode ViewMode
    {
        get => (ViewMode)GetValue(ViewModeProperty);
        set
        {
            if (ViewMode == value) return;
            SetValue(ViewModeProperty, value);
            OnPropertyChanged(nameof(ViewMode));
        }
    }

    private static void ViewModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is ViewMode viewMode)
        {
            control.WorkManagement.Worker.ViewMode = viewMode;
        }
    }

    /// <summary>
    /// Forwarded to Worker.ViewOptionsPosition. A change under this name leads only to TryRedraw.
    /// </summary>
    public static readonly BindableProperty ViewOptionsPositionProperty =
    BindableProperty.Create(nameof(ViewOptionsPosition),
        typeof(ViewOptionsPosition),
        typeof(WorkerManagementUI),
        propertyChanged: ViewOptionsPositionPropertyChanged);

    public ViewOptionsPosition ViewOptionsPosition
    {
        get => (ViewOptionsPosition)GetValue(ViewOptionsPositionProperty);
        set
        {
            if (ViewOptionsPosition == value) return;
            SetValue(ViewOptionsPositionProperty, value);
            OnPropertyChanged(nameof(ViewOptionsPosition));
        }
    }

    private static void ViewOptionsPositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is ViewOptionsPosition viewOptionsPosition)
        {
            control.WorkManagement.Worker.ViewOptionsPosition = viewOptionsPosition;
        }
    }

    /// <summary>
    /// Forwarded independently of ViewHeight. Either name runs CalculateZoom in
    /// Application_PropertyChanged.
    /// </summary>
    public static readonly BindableProperty ViewWidthProperty =
    BindableProperty.Create(nameof(ViewWidth),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: ViewWidthPropertyChanged);

    public double ViewWidth
    {
        get => (double)GetValue(ViewWidthProperty);
        set
        {
            if (ViewWidth == value) return;
            SetValue(ViewWidthProperty, value);
            OnPropertyChanged(nameof(ViewWidth));
        }
    }

    private static void ViewWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double viewWidth)
        {
            control.WorkManagement.Worker.ViewWidth = viewWidth;
        }
    }

    /// <summary>
    /// Setting Zoom forwards the value only. CalculateZoom is not run for this name, only for
    /// ViewHeight and ViewWidth.
    /// </summary>
    public static readonly BindableProperty ZoomProperty =
    BindableProperty.Create(nameof(Zoom),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: ZoomPropertyChanged);

    public double Zoom
    {
        get => (double)GetValue(ZoomProperty);
        set
        {
            if (Zoom == value) return;
            SetValue(ZoomProperty, value);
            OnPropertyChanged(nameof(Zoom));
        }
    }

    private static void ZoomPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double zoom)
        {
            control.WorkManagement.Worker.Zoom = zoom;
        }
    }

    /// <summary>
    /// This control forwards ZoomInMax and ZoomOutMax as given and applies no limit to Zoom itself.
    /// </summary>
    public static readonly BindableProperty ZoomInMaxProperty =
    BindableProperty.Create(nameof(ZoomInMax),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: ZoomInMaxPropertyChanged);

    public double ZoomInMax
    {
        get => (double)GetValue(ZoomInMaxProperty);
        set
        {
            if (ZoomInMax == value) return;
            SetValue(ZoomInMaxProperty, value);
            OnPropertyChanged(nameof(ZoomInMax));
        }
    }

    private static void ZoomInMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double zoomInMax)
        {
            control.WorkManagement.Worker.ZoomInMax = zoomInMax;
        }
    }

    /// <summary>
    /// Forwarded to Worker.ZoomOutMax. A change under this name leads to TryRedraw only.
    /// </summary>
    public static readonly BindableProperty ZoomOutMaxProperty =
    BindableProperty.Create(nameof(ZoomOutMax),
        typeof(double),
        typeof(WorkerManagementUI),
        propertyChanged: ZoomOutMaxPropertyChanged);

    public double ZoomOutMax
    {
        get => (double)GetValue(ZoomOutMaxProperty);
        set
        {
            if (ZoomOutMax == value) return;
            SetValue(ZoomOutMaxProperty, value);
            OnPropertyChanged(nameof(ZoomOutMax));
        }
    }

    private static void ZoomOutMaxPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue && newValue is double zoomOutMax)
        {
            control.WorkManagement.Worker.ZoomOutMax = zoomOutMax;
        }
    }

    /// <summary>
    /// No default is given. The constructor sets a WorkManagement, and every other callback in this
    /// class reaches the worker through this property.
    /// </summary>
    public static readonly BindableProperty WorkManagementProperty =
    BindableProperty.Create(nameof(WorkManagement),
        typeof(WorkManagement),
        typeof(WorkerManagementUI),
        propertyChanged: WorkManagementPropertyChanged);

    public WorkManagement WorkManagement
    {
        get => (WorkManagement)GetValue(WorkManagementProperty);
        set
        {
            if (Equals(WorkManagement, value)) return;
            SetValue(WorkManagementProperty, value);
            // BareComponent has no storage of its own and is computed from WorkManagement, so the
            // setter raises its name as well. This only happens through the setter, not when the
            // value is written with SetValue.
            OnPropertyChanged(nameof(BareComponent));
            OnPropertyChanged(nameof(WorkManagement));
        }
    }
    /// <summary>
    /// Exposes the current WorkManagement to the MauiComponent base, typed as the Component it
    /// expects.
    /// </summary>
    protected override Solribex.Drawing.Presentation.Component? BareComponent => WorkManagement;

    /// <summary>
    /// Moves the worker-level subscription and the shape subscriptions from the old WorkManagement
    /// to the new one. Controller and device working handlers are handled by their own collection
    /// callbacks and are not rebuilt here.
    /// </summary>
    private static void WorkManagementPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is WorkerManagementUI control && oldValue != newValue)
        {
            if (oldValue is WorkManagement oldWorkManagement && control != null)
            {
                // Application_PropertyChanged always acts on the current WorkManagement property.
                // Without this removal, changes on the old worker would keep triggering redraws of
                // the new one.
                oldWorkManagement.Worker.PropertyChanged -= control.Application_PropertyChanged;

                if (oldWorkManagement.Worker.Shapes != null)
                {
                    foreach (var item in oldWorkManagement.Worker.Shapes)
                        item.PropertyChanged -= control.Application_PropertyChanged;
                }
            }

            if (newValue is WorkManagement newWorkManagement && control != null)
            {
                // This subscription routes worker property changes, such as Zoom, ViewMode or
                // Shapes, into Application_PropertyChanged.
                newWorkManagement.Worker.PropertyChanged += control.Application_PropertyChanged;

                if (newWorkManagement.Worker.Shapes != null)
                {
                    foreach (var item in newWorkManagement.Worker.Shapes)
                        item.PropertyChanged += control.Application_PropertyChanged;
                }
            }

            control?.OnPropertyChanged(nameof(WorkManagement));
        }
    }

    /// <summary>
    /// Dispatches on the property name alone, not on the sender, so the worker, controllers, device
    /// workings and shapes all share one table. Every test is a separate if, but no two names are
    /// equal, so one event runs at most one branch. A name with no branch, such as ShowAlarm, does
    /// nothing. The names come from nameof on this control's properties, so they match only when
    /// the raiser uses the same spelling.
    /// </summary>
    private void Application_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(CameraView))
        {
            WorkManagement.TryRedraw();
        }
        // Section is written as a string literal because this control has no Section property. A
        // change under that name recomposes the drawing before redrawing.
        if (e.PropertyName == "Section")
        {
            WorkManagement.ComposeDrawing();
            WorkManagement.TryRedraw();
        }
        // From here on, most branches call only TryRedraw. The exceptions compose (DeviceWorkings,
        // Shapes, SimulationType), reset the perspective (PerspectiveValue, PerspectiveValueMax,
        // PerspectiveValueMin, ViewMode), recompute the zoom (ViewHeight, ViewWidth) or reposition
        // devices (Latitude, Longitude, Heading).
        if (e.PropertyName == nameof(DeviceWorkingApplyingDefaultColor))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DeviceWorkingApplyingDefaultHeight))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DeviceWorkingApplyingDefaultSections))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DeviceWorkingApplyingDefaultWidtht))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DeviceWorkingApplyingDefaultWorkColor))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DeviceWorkingDefaultHeight))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DeviceWorkingDefaultWidth))
        {
            WorkManagement.TryRedraw();
        }
        // ComposeDrawing runs before TryRedraw, so the redraw paints the drawing rebuilt from the
        // current device workings.
        if (e.PropertyName == nameof(DeviceWorkings))
        {
            WorkManagement.ComposeDrawing();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DrawShapeEdges))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(DrawSquareGrid))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(JoystickPosition))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(PerspectiveIncrement))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(PerspectiveValue))
        {
            // SetPerspective comes first, so the TryRedraw that follows uses the perspective just
            // computed.
            WorkManagement.SetPerspective();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(PerspectiveValueMax))
        {
            WorkManagement.SetPerspective();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(PerspectiveValueMin))
        {
            WorkManagement.SetPerspective();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(PointsToRecoverVisibleEdges))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SectionDefaultActiveColor))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SectionDefaultHeight))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SectionDefaultInactiveColor))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SectionDefaultVerticalOffset))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SectionDefaultWidth))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SectionDefaultWorkColor))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SectionShowManagementBar))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(Shapes))
        {
            WorkManagement.ComposeDrawing();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ShowDeviceWorkings))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ShowShapeList))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ShowViewOptions))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(SimulationType))
        {
            WorkManagement.ComposeDrawing();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ViewHeight))
        {
            // CalculateZoom runs before the redraw, so a change in view height is reflected in the
            // zoom used for painting.
            WorkManagement.CalculateZoom();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ViewMode))
        {
            WorkManagement.SetPerspective();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ViewOptionsPosition))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ViewWidth))
        {
            WorkManagement.CalculateZoom();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(Zoom))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ZoomInMax))
        {
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ZoomOutMax))
        {
            WorkManagement.TryRedraw();
        }
        // nameof(ShapeGraph.Latitude) yields the plain string Latitude. The branch therefore fires
        // for any subscribed sender raising that name, whether a shape, a device working or a
        // controller.
        if (e.PropertyName == nameof(ShapeGraph.Latitude))
        {
            WorkManagement.ChangeDeviceWorkingPosition();
            WorkManagement.TryRedraw();
        }
        if (e.PropertyName == nameof(ShapeGraph.Longitude))
        {
            WorkManagement.ChangeDeviceWorkingPosition();
            WorkManagement.TryRedraw();
        }
        // Heading recomputes the position and then invalidates the drawing instead of calling
        // TryRedraw.
        if (e.PropertyName == nameof(ShapeGraph.Heading))
        {
            WorkManagement.ChangeDeviceWorkingPosition();
            WorkManagement.InvalidateDraw();
        }
    }

    /// <summary>
    /// Mirrors the bound controller collection into the worker. Each controller that is added or
    /// replacing another gets Application_PropertyChanged and the eight sub-object handlers, and is
    /// added to the worker. Each removed or replaced controller loses them and is removed. Example:
    /// a Replace with NewItems [B] and OldItems [A] runs both branches, adding B first and then
    /// removing A. A Move matches no branch; it only raises Controllers and may compose.
    /// </summary>
    private void Controllers_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Raised before the worker is updated, so a listener reacting to Controllers still sees
        // the worker in its previous state.
        OnPropertyChanged(nameof(Controllers));

        if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) && e.NewItems != null)
        {
            foreach (DeviceController newItem in e.NewItems)
            {
                // The handler is attached before AddDeviceController, so any property change the
                // controller raises during the add already reaches Application_PropertyChanged.
                newItem.PropertyChanged += Application_PropertyChanged;
                WorkManagement.Worker.AddDeviceController(newItem);

                newItem.Alarms.PropertyChanged += Alarms_PropertyChanged;
                newItem.AlarmsSummarized.PropertyChanged += AlarmsSummarized_PropertyChanged;
                newItem.TelemetryContinuos.PropertyChanged += TelemetryContinuos_PropertyChanged;
                newItem.TelemetryContinuosSummarized.PropertyChanged += TelemetryContinuosSummarized_PropertyChanged;
                newItem.TelemetryPontuals.PropertyChanged += TelemetryPontuals_PropertyChanged;
                newItem.TelemetryPontualsSummarized.PropertyChanged += TelemetryPontualsSummarized_PropertyChanged;
                newItem.TelemetryIntermittents.PropertyChanged += TelemetryIntermittents_PropertyChanged;
                newItem.TelemetryIntermittentsSummarized.PropertyChanged += TelemetryIntermittentsSummarized_PropertyChanged;
            }
        }
        // This is an if, not an else-if, so a Replace reaches it after the add loop. The else-if
        // below applies only when this test is false, which covers every Reset, since a Reset
        // carries no OldItems.
        if ((e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace) && e.OldItems != null)
        {
            foreach (DeviceController oldItem in e.OldItems)
            {
                oldItem.PropertyChanged -= Application_PropertyChanged;
                WorkManagement.Worker.RemoveDeviceController(oldItem);

                oldItem.Alarms.PropertyChanged -= Alarms_PropertyChanged;
                oldItem.AlarmsSummarized.PropertyChanged -= AlarmsSummarized_PropertyChanged;
                oldItem.TelemetryContinuos.PropertyChanged -= TelemetryContinuos_PropertyChanged;
                oldItem.TelemetryContinuosSummarized.PropertyChanged -= TelemetryContinuosSummarized_PropertyChanged;
                oldItem.TelemetryPontuals.PropertyChanged -= TelemetryPontuals_PropertyChanged;
                oldItem.TelemetryPontualsSummarized.PropertyChanged -= TelemetryPontualsSummarized_PropertyChanged;
                oldItem.TelemetryIntermittents.PropertyChanged -= TelemetryIntermittents_PropertyChanged;
                oldItem.TelemetryIntermittentsSummarized.PropertyChanged -= TelemetryIntermittentsSummarized_PropertyChanged;
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            // A Reset carries no old items, so the controllers are taken from the worker.
            foreach (DeviceController oldItem in WorkManagement.Worker.Controllers.ToArray())
            {
                // ToArray snapshots the worker's controllers, so RemoveDeviceController may change
                // that collection while the loop runs. Example: a worker holding [A, B] has both
                // detached and removed.
                oldItem.PropertyChanged -= Application_PropertyChanged;
                WorkManagement.Worker.RemoveDeviceController(oldItem);

                oldItem.Alarms.PropertyChanged -= Alarms_PropertyChanged;
                oldItem.AlarmsSummarized.PropertyChanged -= AlarmsSummarized_PropertyChanged;
                oldItem.TelemetryContinuos.PropertyChanged -= TelemetryContinuos_PropertyChanged;
                oldItem.TelemetryContinuosSummarized.PropertyChanged -= TelemetryContinuosSummarized_PropertyChanged;
                oldItem.TelemetryPontuals.PropertyChanged -= TelemetryPontuals_PropertyChanged;
                oldItem.TelemetryPontualsSummarized.PropertyChanged -= TelemetryPontualsSummarized_PropertyChanged;
                oldItem.TelemetryIntermittents.PropertyChanged -= TelemetryIntermittents_PropertyChanged;
                oldItem.TelemetryIntermittentsSummarized.PropertyChanged -= TelemetryIntermittentsSummarized_PropertyChanged;
            }
        }

        // Composition runs only when at least one device working is bound. With DeviceWorkings
        // null or empty, a controller change updates the worker but does not recompose.
        if (DeviceWorkings != null && DeviceWorkings.Any())
            WorkManagement.ComposeDrawing();
    }

    /// <summary>
    /// All eight alarm and telemetry handlers share this body. Each ignores sender and e and shows
    /// the telemetries of the first controller in Controllers. Example: with Controllers [A, B], a
    /// change in B.Alarms calls ShowTelemetries(A); with an empty collection nothing happens.
    /// </summary>
    private void Alarms_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    private void AlarmsSummarized_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    /// <summary>
    /// Same body as Alarms_PropertyChanged. It is attached to TelemetryIntermittentsSummarized when
    /// a controller is added to the collection.
    /// </summary>
    private void TelemetryIntermittentsSummarized_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    private void TelemetryIntermittents_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    private void TelemetryPontualsSummarized_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    /// <summary>
    /// Attached to each added controller's TelemetryPontuals and detached on Remove, Replace or
    /// Reset. It shows the telemetries of the first controller.
    /// </summary>
    private void TelemetryPontuals_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    private void TelemetryContinuosSummarized_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    /// <summary>
    /// The last of the eight handlers. Any new sub-object handler also needs a matching detach line
    /// in ControllersPropertyChanged and in both removal branches of Controllers_CollectionChanged.
    /// </summary>
    private void TelemetryContinuos_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        DeviceController? item = Controllers.FirstOrDefault();

        if (item != null)
            WorkManagement.ShowTelemetries(item);
    }

    /// <summary>
    /// Unlike the other two collection handlers, this one branches only on Reset. Any event
    /// carrying NewItems adds them, and any event carrying OldItems removes them. A Replace
    /// therefore adds the new item and removes the old one in a single pass. A Reset, which
    /// carries no OldItems, removes every device working that the worker holds.
    /// </summary>
    private void DeviceWorkings_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Raised before the worker is updated, as in Controllers_CollectionChanged.
        OnPropertyChanged(nameof(DeviceWorkings));

        if (e.NewItems != null)
        {
            // For Add and Replace, each new item gets Application_PropertyChanged and is added to
            // the worker. For a Reset, NewItems is null and this loop is skipped.
            foreach (DeviceWorking newItem in e.NewItems)
            {
                newItem.PropertyChanged += Application_PropertyChanged;
                WorkManagement.Worker.AddDeviceWorking(newItem);
            }
        }

        // A Reset carries no OldItems, so the device workings are taken from the worker.
        System.Collections.IList? oldItems = e.Action == NotifyCollectionChangedAction.Reset
            ? WorkManagement.Worker.DeviceWorkings.ToArray() : e.OldItems;
        // Example: a Remove with OldItems [D] detaches D and calls RemoveDeviceWorking(D). A Reset
        // while the worker holds [D, E] uses the ToArray snapshot above, so both are removed while
        // the worker's collection changes underneath.
        if (oldItems != null)
        {
            foreach (DeviceWorking oldItem in oldItems)
            {
                oldItem.PropertyChanged -= Application_PropertyChanged;
                WorkManagement.Worker.RemoveDeviceWorking(oldItem);
            }
        }

        // Composition is skipped here once the last device working is removed; the worker's
        // DeviceWorkings change, routed by Application_PropertyChanged, composes again.
        if (DeviceWorkings != null && DeviceWorkings.Any())
            WorkManagement.ComposeDrawing();
    }

    /// <summary>
    /// Mirrors shape changes into the worker with the same Add/Replace and Remove/Replace branches
    /// as Controllers_CollectionChanged. A Reset, however, is handled by one call to
    /// ResetShapeGraph, and Shapes is raised last.
    /// </summary>
    private void Shapes_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) && e.NewItems != null)
        {
            foreach (ShapeGraph newItem in e.NewItems)
            {
                // The handler is attached before AddShapeGraph, so any Latitude, Longitude or
                // Heading change raised while the shape is added is already routed.
                newItem.PropertyChanged += Application_PropertyChanged;
                WorkManagement.Worker.AddShapeGraph(newItem);
            }
        }
        if ((e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace) && e.OldItems != null)
        {
            foreach (ShapeGraph oldItem in e.OldItems)
            {
                oldItem.PropertyChanged -= Application_PropertyChanged;
                WorkManagement.Worker.RemoveShapeGraph(oldItem);
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            // The loop only detaches handlers and does not change Worker.Shapes, so no snapshot is
            // taken. ResetShapeGraph is called only after the loop ends.
            foreach (var item in WorkManagement.Worker.Shapes)
                item.PropertyChanged -= Application_PropertyChanged;

            WorkManagement.Worker.ResetShapeGraph();
        }

        // Composition depends on this control's Shapes being non-empty. After the last shape is
        // removed, the worker is updated, but ComposeDrawing is not called from here.
        if (Shapes != null && Shapes.Any())
            WorkManagement.ComposeDrawing();

        // Raised last, unlike in the other two collection handlers, so a listener reacting to
        // Shapes sees the worker already updated.
        OnPropertyChanged(nameof(Shapes));
    }
}
