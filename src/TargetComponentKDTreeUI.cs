/*
 * Wraps a TargetComponentKDTree drawing component in a MAUI control and exposes its circle count,
 * point radius, cross visibility, a per-target point count and a list of positions as bindable
 * properties. The changed callbacks for those properties forward the new value to the drawing
 * component, so the constructor creates that component before anything can trigger them. The
 * positions collection is watched through its PropertyChanged event, so editing the collection
 * also redraws it, not just replacing it. ZoomIn and ZoomOut step through a fixed factor table and
 * send factor times circle count to the drawing component as the target radius.
 */
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public class TargetComponentKDTreeUI : MauiComponent
    {
        /// <summary>
        /// Scale table in ascending order: index 0 gives the tightest radius, and the last index
        /// (factor 1) gives a radius equal to NumberOfCircles.
        /// </summary>
        private readonly float[] zoomFactors;
        /// <summary>
        /// Current position in zoomFactors. ZoomIn and ZoomOut keep it between 0 and
        /// zoomFactors.Length - 1, and a circle-count change resets it to the last index.
        /// </summary>
        private int zoomFactorIndex;
        /// <summary>
        /// Last radius sent to the drawing component by a zoom or a circle-count change.
        /// </summary>
        private float targetRadius;

        public TargetComponentKDTreeUI() : base(false)
        {
            // Reads the bindable default of 5 circles, so the starting radius of 5 matches factor
            // 1 at the last index set just below.
            targetRadius = NumberOfCircles;
            zoomFactors = [0.01f, 0.02f, 0.05f, 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.5f, 1];
            zoomFactorIndex = zoomFactors.Length - 1;
            // The drawing component must exist before PositionsToDrawList is assigned below. That
            // assignment runs PositionsToDrawListPropertyChanged, which calls into
            // TargetComponentKdTree without a null check.
            TargetComponentKdTree = new TargetComponentKDTree(new SkiaDoublePrecisionScreenFactory(), NumberOfCircles,
                PointRadius, CrossVisible);
            // Assigning a fresh collection subscribes to its change events and sends the empty
            // list to the drawing component.
            PositionsToDrawList = new ObservableCollection<Position2D>();
        }

        public static readonly BindableProperty NumberOfCirclesProperty = BindableProperty.Create(
            nameof(NumberOfCircles), typeof(int), typeof(TargetComponentUI), 5,
            propertyChanged: NumberOfCirclesPropertyChanged);

        /// <summary>
        /// Setter pattern shared by the properties below: an equal value returns early. Otherwise
        /// SetValue stores the value, which runs the property's changed callback, and
        /// OnPropertyChanged raises a notification for this property.
        /// </summary>
        public int CantidadeDePontosEmTarget
        {
            get => (int)GetValue(CantidadeDePontosEmTargetProperty);
            set
            {
                if (CantidadeDePontosEmTarget == value)
                    return;
                SetValue(CantidadeDePontosEmTargetProperty, value);
                OnPropertyChanged();
            }
        }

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
        /// Replacing the drawing component also notifies BareComponent, because that override
        /// returns this same object.
        /// </summary>
        public TargetComponentKDTree TargetComponentKdTree
        {
            get => (TargetComponentKDTree)GetValue(TargetComponentKdTreeProperty);
            set
            {
                if (Equals(TargetComponentKdTree, value))
                    return;
                SetValue(TargetComponentKdTreeProperty, value);
                OnPropertyChanged(nameof(BareComponent));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Nullable because the bindable default is null; the constructor replaces it with an empty
        /// collection.
        /// </summary>
        public ObservableCollection<Position2D>? PositionsToDrawList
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

        /// <summary>
        /// Hands the KD-tree drawing component to the MauiComponent base.
        /// </summary>
        protected override Component BareComponent => TargetComponentKdTree;

        /// <summary>
        /// Steps toward smaller factors, clamping at index 0, then recomputes the radius from the
        /// current circle count. With 5 circles at the last index (radius 5), one call gives 0.5 ×
        /// 5 = 2.5, and repeated calls stop at 0.01 × 5 = 0.05.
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
            TargetComponentKdTree.SetTargetRadius(targetRadius);
        }

        /// <summary>
        /// Mirror of ZoomIn: steps toward larger factors and clamps at the last index, where the
        /// radius equals NumberOfCircles (5 circles gives 5).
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
            TargetComponentKdTree.SetTargetRadius(targetRadius);
        }

        private static void CrossVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Returns without forwarding when the drawing component has been set to null, since
            // the call below would dereference it.
            if (bindable is not TargetComponentKDTreeUI component || oldValue == newValue ||
                component.TargetComponentKdTree == null)
            {
                return;
            }

            component.OnPropertyChanged(nameof(CrossVisible));
            component.TargetComponentKdTree.SetCrossVisible((bool)newValue);
        }

        private static void NumberOfCirclesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Values below 2 return here after the bindable property has already stored them. The
            // drawing component and the zoom state therefore keep the previous circle count.
            if (bindable is not TargetComponentKDTreeUI component || oldValue == newValue || (int)newValue < 2 ||
                component.TargetComponentKdTree == null)
            {
                return;
            }

            component.OnPropertyChanged(nameof(NumberOfCircles));
            // A new circle count resets zoom to factor 1, so targetRadius equals the new count;
            // for example, 8 circles gives radius 8.
            component.zoomFactorIndex = component.zoomFactors.Length - 1;
            component.targetRadius = (int)newValue;
            component.TargetComponentKdTree.SetNumberOfCircles((int)newValue);
        }

        private static void PointRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not TargetComponentKDTreeUI component || oldValue == newValue ||
                component.TargetComponentKdTree == null)
            {
                return;
            }

            component.OnPropertyChanged(nameof(PointRadius));
            component.TargetComponentKdTree.SetPointRadius((float)newValue, true);
        }

        private static void TargetComponentChanged(BindableObject bindable, object? oldValue, object? newValue)
        {
            if (bindable is not TargetComponentKDTreeUI component || oldValue == newValue)
            {
                return;
            }

            // Only re-raises the notification; the new object is not configured with the current
            // property values here.
            component.OnPropertyChanged(nameof(TargetComponentKdTree));
        }

        private static void PositionsToDrawListPropertyChanged(BindableObject bindable, object oldValue, object? newValue)
        {
            if (bindable is not TargetComponentKDTreeUI component || oldValue == newValue)
            {
                return;
            }

            // Detaching from the previous collection first stops its later edits from redrawing
            // this control and from keeping the control referenced through the event.
            if (oldValue is System.ComponentModel.INotifyPropertyChanged senderOld)
            {
                senderOld.PropertyChanged -=
                    component.NotifyPropertyChanged_PropertyChanged;
            }

            component.OnPropertyChanged(nameof(PositionsToDrawList));
            // ObservableCollection raises PropertyChanged for Count and Item[] when it is edited,
            // so this subscription makes adds, removes and replacements redraw.
            if (newValue is System.ComponentModel.INotifyPropertyChanged senderNew)
            {
                senderNew.PropertyChanged +=
                    component.NotifyPropertyChanged_PropertyChanged;
            }

            // A null newValue casts to null and is passed on as is.
            component.TargetComponentKdTree.SetAndDrawPositionList((ObservableCollection<Position2D>)newValue);
        }

        public static readonly BindableProperty PointRadiusProperty = BindableProperty.Create(nameof(PointRadius),
            typeof(float), typeof(TargetComponentUI), 50f, propertyChanged: PointRadiusPropertyChanged);

        public static readonly BindableProperty CrossVisibleProperty = BindableProperty.Create(nameof(CrossVisible),
            typeof(bool), typeof(TargetComponentUI), true, propertyChanged: CrossVisiblePropertyChanged);

        public static readonly BindableProperty TargetComponentKdTreeProperty = BindableProperty.Create(
            nameof(TargetComponentKdTree),
            typeof(TargetComponentKDTree), typeof(TargetComponentKDTree), null,
            propertyChanged: TargetComponentChanged);

        private static void CantidadeDePontosEmTargetPropertyChanged(BindableObject bindable, object oldValue,
            object? newValue)
        {
            if (bindable is not TargetComponentKDTreeUI component || oldValue == newValue ||
                component.TargetComponentKdTree == null)
            {
                return;
            }

            component.OnPropertyChanged(nameof(CantidadeDePontosEmTarget));
            // The default of -1 is never sent from here, because the callback runs only when the
            // stored value changes.
            component.TargetComponentKdTree.CantidadeMaxDePontosEmTarget = (int)newValue;
        }

        private void NotifyPropertyChanged_PropertyChanged(object? sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignores sender and event details and resends the whole current list. A single Add
            // raises both Count and Item[], so it redraws twice.
            OnPropertyChanged(nameof(PositionsToDrawList));
            TargetComponentKdTree.SetAndDrawPositionList(PositionsToDrawList);
        }

        /// <summary>
        /// Lista de coordenadas para desenhar no mapa
        /// </summary>
        public static readonly BindableProperty PositionsToDrawListProperty = BindableProperty.Create(
            nameof(PositionsToDrawList),
            typeof(ObservableCollection<Position2D>), typeof(ObservableCollection<Position2D>), null,
            propertyChanged: PositionsToDrawListPropertyChanged);

        /// <summary>
        /// Quantidade de pontos no intervalo de alcance
        /// </summary>
        public static readonly BindableProperty CantidadeDePontosEmTargetProperty = BindableProperty.Create(
            nameof(CantidadeDePontosEmTarget),
            typeof(int), typeof(TargetComponentUI), -1,
            propertyChanged: CantidadeDePontosEmTargetPropertyChanged);
    }
}
