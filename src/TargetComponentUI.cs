/*
 * Wraps a TargetComponent drawing object in a MAUI control and exposes its circle count, radius,
 * point radius, cross visibility, centre updating and position list as bindable properties. The
 * changed callbacks forward each new value straight to the private TargetComponent with no null
 * check, so the constructor builds that object before assigning the position list. Edits to the
 * positions collection reach the control through its PropertyChanged event and trigger a full
 * redraw. ZoomIn and ZoomOut step through a fixed factor table and send factor times circle count
 * as the target radius, separately from the TargetRadius property.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Geographic;
using Component = Solribex.Drawing.Presentation.Component;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public class TargetComponentUI : MauiComponent
    {
        /// <summary>
        /// Ascending scale table; the last entry, 1, maps the radius to exactly NumberOfCircles.
        /// </summary>
        private readonly float[] zoomFactors;
        /// <summary>
        /// Starts at the last index. ZoomIn and ZoomOut move it, and a circle-count change resets
        /// it.
        /// </summary>
        private int zoomFactorIndex;
        private float targetRadius;

        public TargetComponentUI() : base(false)
        {
            targetRadius = NumberOfCircles;
            zoomFactors = [0.01f, 0.02f, 0.05f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.5f, 1];
            zoomFactorIndex = zoomFactors.Length - 1;
            // Must be created before PositionsToDrawList is assigned, because that assignment runs
            // PositionsToDrawListPropertyChanged, which dereferences TargetComponent. The
            // arguments are the bindable defaults: radius 2, 5 circles, point radius 50, cross
            // shown.
            TargetComponent = new TargetComponent(new SkiaDoublePrecisionScreenFactory(), TargetRadius,
                NumberOfCircles, PointRadius, CrossVisible);
            PositionsToDrawList = new ObservableCollection<Position2D>();
        }

        public static readonly BindableProperty NumberOfCirclesProperty = BindableProperty.Create(
            nameof(NumberOfCircles), typeof(int), typeof(TargetComponentUI), 5,
            propertyChanged: NumberOfCirclesPropertyChanged);

        public int NumberOfCircles
        {
            get => (int)GetValue(NumberOfCirclesProperty);
            set
            {
                if (NumberOfCircles == value)
                    return;
                SetValue(NumberOfCirclesProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor reads the default of 2 directly. Later changes pass through
        /// TargetRadiusPropertyChanged, which ignores values under 1.
        /// </summary>
        public static readonly BindableProperty TargetRadiusProperty = BindableProperty.Create(nameof(TargetRadius),
            typeof(float), typeof(TargetComponentUI), 2f, propertyChanged: TargetRadiusPropertyChanged);

        public float TargetRadius
        {
            get => (float)GetValue(TargetRadiusProperty);
            set
            {
                if (TargetRadius == value)
                    return;
                SetValue(TargetRadiusProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PointRadiusProperty = BindableProperty.Create(nameof(PointRadius),
            typeof(float), typeof(TargetComponentUI), 50f, propertyChanged: PointRadiusPropertyChanged);

        public float PointRadius
        {
            get => (float)GetValue(PointRadiusProperty);
            set
            {
                if (PointRadius == value)
                    return;
                SetValue(PointRadiusProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CrossVisibleProperty = BindableProperty.Create(nameof(CrossVisible),
            typeof(bool), typeof(TargetComponentUI), true, propertyChanged: CrossVisiblePropertyChanged);

        public bool CrossVisible
        {
            get => (bool)GetValue(CrossVisibleProperty);
            set
            {
                if (CrossVisible == value)
                    return;
                SetValue(CrossVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to true. Its callback forwards every change to the drawing component.
        /// </summary>
        public static readonly BindableProperty UpdateCenterProperty = BindableProperty.Create(nameof(UpdateCenter),
            typeof(bool), typeof(TargetComponentUI), true, propertyChanged: UpdateCenterPropertyChanged);

        public bool UpdateCenter
        {
            get => (bool)GetValue(UpdateCenterProperty);
            set
            {
                if (UpdateCenter == value)
                    return;
                SetValue(UpdateCenterProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty TargetComponentProperty = BindableProperty.Create(
            nameof(TargetComponent),
            typeof(TargetComponent), typeof(TargetComponentUI), null, propertyChanged: TargetComponentChanged);

        public static readonly BindableProperty PositionsToDrawListProperty = BindableProperty.Create(
            nameof(PositionsToDrawList),
            typeof(ObservableCollection<Position2D>), typeof(ObservableCollection<Position2D>), null,
            propertyChanged: PositionsToDrawListPropertyChanged);

        public ObservableCollection<Position2D> PositionsToDrawList
        {
            get => (ObservableCollection<Position2D>)GetValue(PositionsToDrawListProperty);
            set
            {
                if (Equals(PositionsToDrawList, value))
                    return;
                SetValue(PositionsToDrawListProperty, value);
                OnPropertyChanged();
            }
        }

        protected override Component BareComponent => TargetComponent;

        /// <summary>
        /// Private, so only this class can replace the drawing object; replacing it also notifies
        /// BareComponent, which returns it.
        /// </summary>
        private TargetComponent TargetComponent
        {
            get => (TargetComponent)GetValue(TargetComponentProperty);
            set
            {
                if (Equals(TargetComponent, value))
                    return;
                SetValue(TargetComponentProperty, value);
                OnPropertyChanged(nameof(BareComponent));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Uses NumberOfCircles, not TargetRadius: with 5 circles the first call gives 0.5 × 5 =
        /// 2.5 whatever TargetRadius holds. The result goes through SetTargetRadius rather than the
        /// SetRadius used by TargetRadiusPropertyChanged.
        /// </summary>
        public void ZoomIn()
        {
            if (zoomFactorIndex - 1 < 0)
            {
                zoomFactorIndex = 0;
            }
            else
            {
                zoomFactorIndex -= 1;
            }

            targetRadius = zoomFactors[zoomFactorIndex] * NumberOfCircles;
            TargetComponent.SetTargetRadius(targetRadius);
        }

        /// <summary>
        /// Clamps at the last index, where the radius returns to NumberOfCircles.
        /// </summary>
        public void ZoomOut()
        {
            if (zoomFactorIndex + 1 >= zoomFactors.Length)
            {
                zoomFactorIndex = zoomFactors.Length - 1;
            }
            else
            {
                zoomFactorIndex += 1;
            }

            targetRadius = zoomFactors[zoomFactorIndex] * NumberOfCircles;
            TargetComponent.SetTargetRadius(targetRadius);
        }

        private static void CrossVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not TargetComponentUI component || oldValue == newValue)
            {
                return;
            }

            // Forwards before notifying, so listeners see the drawing component already updated;
            // the other callbacks below follow the same order.
            component.TargetComponent.SetCrossVisible((bool)newValue);
            component.OnPropertyChanged(nameof(CrossVisible));
        }

        private static void NumberOfCirclesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Values below 2 stay stored on the property but are not forwarded. Unlike in
            // TargetComponentKDTreeUI, the targetRadius field is left unchanged here.
            if (bindable is not TargetComponentUI component || oldValue == newValue || (int)newValue < 2)
            {
                return;
            }

            // Resets zoom to factor 1, so the next ZoomIn starts again from 0.5.
            component.zoomFactorIndex = component.zoomFactors.Length - 1;
            component.TargetComponent.SetNumberOfCircles((int)newValue);
            component.OnPropertyChanged(nameof(NumberOfCircles));
        }

        private static void TargetRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The negated comparison rejects values under 1 and also NaN, since any comparison
            // with NaN is false. For example, 0.5 and NaN are ignored, while 1 is passed on.
            if (bindable is not TargetComponentUI component || oldValue == newValue || !((float)newValue >= 1))
            {
                return;
            }

            component.TargetComponent.SetRadius((float)newValue);
            component.OnPropertyChanged(nameof(TargetRadius));
        }

        private static void PointRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not TargetComponentUI component || oldValue == newValue)
            {
                return;
            }

            component.TargetComponent.SetPointRadius((float)newValue);
            component.OnPropertyChanged(nameof(PointRadius));
        }

        private static void UpdateCenterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // No equality check: every change that reaches this callback is forwarded to the
            // drawing component.
            if (bindable is not TargetComponentUI component)
            {
                return;
            }

            component.TargetComponent.UpdateCenter((bool)newValue);
            component.OnPropertyChanged(nameof(UpdateCenter));
        }

        private static void TargetComponentChanged(BindableObject bindable, object? oldValue, object? newValue)
        {
            if (bindable is not TargetComponentUI component || oldValue == newValue)
            {
                return;
            }

            // Only re-raises the notification; the replaced object is not given the current
            // property values.
            component.OnPropertyChanged(nameof(TargetComponent));
        }

        private static void PositionsToDrawListPropertyChanged(BindableObject bindable, object oldValue, object? newValue)
        {
            if (bindable is not TargetComponentUI component || oldValue == newValue)
            {
                return;
            }

            // Unsubscribing from the old collection stops its edits from redrawing this control
            // and releases the reference the event held.
            if (oldValue is INotifyPropertyChanged senderOld)
            {
                senderOld.PropertyChanged -=
                    component.NotifyPropertyChanged_PropertyChanged;
            }

            component.OnPropertyChanged(nameof(PositionsToDrawList));
            // ObservableCollection reports edits as PropertyChanged for Count and Item[], and this
            // handler reacts to those.
            if (newValue is INotifyPropertyChanged senderNew)
            {
                senderNew.PropertyChanged +=
                    component.NotifyPropertyChanged_PropertyChanged;
            }

            // A null list is cast and passed through unchanged.
            component.TargetComponent.SetAndDrawPositionList((ObservableCollection<Position2D>)newValue);
        }

        private void NotifyPropertyChanged_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(PositionsToDrawList));
            // Resends the entire current list on every notification, so one Add, which raises both
            // Count and Item[], causes two redraws.
            TargetComponent.SetAndDrawPositionList(PositionsToDrawList);
        }
    }
}
