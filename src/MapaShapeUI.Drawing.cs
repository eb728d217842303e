/*
 * Exposes a map drawing component to MAUI as bindable properties and pass-through methods. Each
 * property's CLR setter skips equal values, stores the value with SetValue and raises
 * OnPropertyChanged. MAUI then runs the property's static change callback, which casts the
 * bindable back to MapaShapeUI and forwards the new value to the wrapped MapaComponent, using a
 * fixed fallback when the value is null. Selecting a vehicle by index writes its heading and
 * position back into their own bindable properties, and the heading callback rotates the vehicle
 * again. Protected counters start at -1 and follow the index of the last vehicle and image added;
 * the clear methods set them back to -1.
 */
using System;
using Microsoft.Maui.Controls;
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Apresentacao.Graficos.MapaShape;
using Solribex.Drawing.Application;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using Paint = Solribex.Mathematics.Model.Drawing.Paint;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public partial class MapaShapeUI : MauiComponent
    {
        /// <summary>
        /// Two-way binding lets a value written inside the control flow back to the bound source.
        /// Each change reaches PontoAPropertyChanged, which passes the point to AddPontoA.
        /// </summary>
        public static readonly BindableProperty PontoAProperty = BindableProperty.Create(nameof(PontoA),
        typeof(Position2D),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: PontoAPropertyChanged);

        public Position2D PontoA
        {
            get => (Position2D)GetValue(PontoAProperty);
            // The static object.Equals handles a null current value without throwing. An equal
            // value returns before SetValue, so no callback or notification runs. The other
            // setters in this class follow the same guard, store and notify order.
            set
            {
                if (Equals(PontoA, value)) return;
                SetValue(PontoAProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PontoBProperty = BindableProperty.Create(nameof(PontoB),
        typeof(Position2D),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: PontoBPropertyChanged);

        public Position2D PontoB
        {
            get => (Position2D)GetValue(PontoBProperty);
            set
            {
                if (Equals(PontoB, value)) return;
                SetValue(PontoBProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Changing the index selects that vehicle in MapaComponent. It then copies the vehicle's
        /// heading and position into SelectedVehicleGpsHeading and SelectedVehiclePosicaoGps.
        /// </summary>
        public static readonly BindableProperty SelectedVehicleIndexProperty = BindableProperty.Create(nameof(SelectedVehicleIndex),
        typeof(int),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: SelectedVehicleIndexPropertyChanged);

        public int SelectedVehicleIndex
        {
            get => (int)GetValue(SelectedVehicleIndexProperty);
            set
            {
                if (SelectedVehicleIndex == value) return;
                SetValue(SelectedVehicleIndexProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// MAUI raises no change callback for a default value, so the default of 15 reaches
        /// MapaComponent.ZoomValueDefault only after a change.
        /// </summary>
        public static readonly BindableProperty ZoomValueDefaultProperty = BindableProperty.Create(nameof(ZoomValueDefault),
        typeof(Single),
        typeof(MapaShapeUI),
        15f,
        BindingMode.TwoWay,
        propertyChanged: ZoomValueDefaultPropertyChanged);

        public Single ZoomValueDefault
        {
            get => (Single)GetValue(ZoomValueDefaultProperty);
            set
            {
                if (ZoomValueDefault == value) return;
                SetValue(ZoomValueDefaultProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true. Only later changes are forwarded to SetInvalidateDrawBoolean.
        /// </summary>
        public static readonly BindableProperty InvalidateDrawBooleanProperty = BindableProperty.Create(nameof(InvalidateDrawBoolean),
        typeof(bool),
        typeof(MapaShapeUI),
        true,
        BindingMode.TwoWay,
        propertyChanged: InvalidateDrawBooleanPropertyChanged);

        public bool InvalidateDrawBoolean
        {
            get => (bool)GetValue(InvalidateDrawBooleanProperty);
            set
            {
                if (InvalidateDrawBoolean == value) return;
                SetValue(InvalidateDrawBooleanProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The heading callback and the position-and-heading methods test
        /// MapaComponent.NavigationMode, not this bindable value. The callback keeps the two in
        /// step through SetNavigationMode.
        /// </summary>
        public static readonly BindableProperty NavigationModeProperty = BindableProperty.Create(nameof(NavigationMode),
        typeof(bool),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: NavigationModePropertyChanged);

        public bool NavigationMode
        {
            get => (bool)GetValue(NavigationModeProperty);
            set
            {
                if (NavigationMode == value) return;
                SetValue(NavigationModeProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PerspectiveModeProperty = BindableProperty.Create(nameof(PerspectiveMode),
        typeof(bool),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: PerspectiveModePropertyChanged);

        public bool PerspectiveMode
        {
            get => (bool)GetValue(PerspectiveModeProperty);
            set
            {
                if (PerspectiveMode == value) return;
                SetValue(PerspectiveModeProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty EditLayerProperty = BindableProperty.Create(nameof(EditLayer),
        typeof(bool),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: EditLayerPropertyChanged);

        public bool EditLayer
        {
            get => (bool)GetValue(EditLayerProperty);
            set
            {
                if (EditLayer == value) return;
                SetValue(EditLayerProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty EditShapeProperty = BindableProperty.Create(nameof(EditShape),
        typeof(bool),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: EditShapePropertyChanged);

        public bool EditShape
        {
            get => (bool)GetValue(EditShapeProperty);
            set
            {
                if (EditShape == value) return;
                // When MapaComponent reports no editable layer, EditLayer is set false before
                // EditShape changes, so its callback turns layer editing off first. Bindings that
                // write through SetValue skip this setter, so the check runs only for assignments
                // made in code.
                if (!MapaComponent.LayerEditableCreated)
                {
                    SetValue(EditLayerProperty, false);
                }
                SetValue(EditShapeProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty EditPontosProperty = BindableProperty.Create(nameof(EditPontos),
        typeof(bool),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: EditPontosPropertyChanged);

        public bool EditPontos
        {
            get => (bool)GetValue(EditPontosProperty);
            set
            {
                if (EditPontos == value) return;
                SetValue(EditPontosProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SaveChangesProperty = BindableProperty.Create(nameof(SaveChanges),
        typeof(bool),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: SaveChangesPropertyChanged);

        public bool SaveChanges
        {
            get => (bool)GetValue(SaveChangesProperty);
            set
            {
                if (SaveChanges == value) return;
                SetValue(SaveChangesProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Besides bindings, SelectedVehicleIndexPropertyChanged writes this after a selection, so
        /// two-way sources receive the selected vehicle's position.
        /// </summary>
        public static readonly BindableProperty SelectedVehiclePosicaoGpsProperty = BindableProperty.Create(nameof(SelectedVehiclePosicaoGps),
        typeof(Position2D),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: SelectedVehiclePosicaoGpsPropertyChanged);

        public Position2D SelectedVehiclePosicaoGps
        {
            get => (Position2D)GetValue(SelectedVehiclePosicaoGpsProperty);
            set
            {
                if (Equals(SelectedVehiclePosicaoGps, value)) return;
                SetValue(SelectedVehiclePosicaoGpsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each change reaches SelectedVehicleGpsHeadingPropertyChanged, which rotates the selected
        /// vehicle to the new absolute heading.
        /// </summary>
        public static readonly BindableProperty SelectedVehicleGpsHeadingProperty = BindableProperty.Create(nameof(SelectedVehicleGpsHeading),
        typeof(ArcDegree),
        typeof(MapaShapeUI),
        null,
        BindingMode.TwoWay,
        propertyChanged: SelectedVehicleGpsHeadingPropertyChanged);

        public ArcDegree SelectedVehicleGpsHeading
        {
            get => (ArcDegree)GetValue(SelectedVehicleGpsHeadingProperty);
            set
            {
                if (SelectedVehicleGpsHeading == value) return;
                SetValue(SelectedVehicleGpsHeadingProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the other properties this is OneWay, so values flow only from the source into the
        /// control. The default 500 is not forwarded to MapaComponent, because no callback runs for
        /// a default.
        /// </summary>
        public static readonly BindableProperty QuantidadeMaximaGeometriasKdTreeProperty = BindableProperty.Create(nameof(QuantidadeMaximaGeometriasKdTree),
        typeof(int),
        typeof(MapaShapeUI),
        500,
        BindingMode.OneWay,
        propertyChanged: QuantidadeMaximaGeometriasKdTreePropertyChanged);

        public int QuantidadeMaximaGeometriasKdTree
        {
            get => (int)GetValue(QuantidadeMaximaGeometriasKdTreeProperty);
            set
            {
                if (QuantidadeMaximaGeometriasKdTree == value) return;
                SetValue(QuantidadeMaximaGeometriasKdTreeProperty, value);
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The parameterless form builds a MapaComponent on SkiaSharp single-precision screens and
        /// a Skia image factory, and asks the base class for OpenGL.
        /// </summary>
        public MapaShapeUI() : this(new MapaComponent(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory()), true) { }

        /// <summary>
        /// Subclasses can supply their own MapaComponent and choose whether OpenGL is used. The
        /// component stays fixed for the control's lifetime, since its property has only a getter.
        /// </summary>
        protected MapaShapeUI(MapaComponent mapaComponent, bool useOpenGl) : base(useOpenGl)
        {
            MapaComponent = mapaComponent;
        }

        public MapaComponent MapaComponent { get; }

        /// <summary>
        /// Index of the last vehicle added, or -1 when there is none. AddVehicle adds one per
        /// vehicle, so after three additions from a cleared state it is 2.
        /// </summary>
        protected int CurrentVehiclesIndex
        {
            get => field;
            set
            {
                if (field == value) return;
                field = value;
                OnPropertyChanged();
            }
        } = -1;

        /// <summary>
        /// Index of the last image added. AddImage and the first AddBandeira each add one to it,
        /// and ClearAllImages resets it to -1.
        /// </summary>
        protected int CurrentImageIndex
        {
            get => field;
            set
            {
                if (field == value) return;
                field = value;
                OnPropertyChanged();
            }
        } = -1;

        protected int CurrentImplementIndex
        {
            get => field;
            set
            {
                if (field == value) return;
                field = value;
                OnPropertyChanged();
            }
        } = -1;

        /// <summary>
        /// Hands the base class the wrapped MapaComponent as the component it drives.
        /// </summary>
        protected override Component? BareComponent => MapaComponent;

        /// <summary>
        /// Each callback below ignores a bindable of any other type, then casts and forwards the
        /// new value. Here a null point becomes Position2D.Zero before AddPontoA.
        /// </summary>
        public static void PontoAPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.AddPontoA((Position2D)(newvalue ?? Position2D.Zero));
        }

        public static void PontoBPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.AddPontoB((Position2D)(newvalue ?? Position2D.Zero));
        }
        public static void ZoomValueDefaultPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.MapaComponent.ZoomValueDefault = (float)(newvalue ?? 0);
        }

        public static void InvalidateDrawBooleanPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            // Null maps to true, which matches the property's default.
            mapaRoteiroShapeUi.MapaComponent.SetInvalidateDrawBoolean((bool)(newvalue ?? true));
        }

        public static void NavigationModePropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            // Null maps to false here and for the other mode flags below.
            mapaRoteiroShapeUi.MapaComponent.SetNavigationMode((bool)(newvalue ?? false));
        }

        public static void PerspectiveModePropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.MapaComponent.SetPerspectiveMode((bool)(newvalue ?? false));
        }

        public static void EditLayerPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.MapaComponent.SetEditLayerMode((bool)(newvalue ?? false));
        }

        public static void EditShapePropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.MapaComponent.SetEditShapeMode((bool)(newvalue ?? false));
        }

        public static void EditPontosPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.MapaComponent.SetEditPontosMode((bool)(newvalue ?? false));
        }

        public static void SaveChangesPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            mapaRoteiroShapeUi.MapaComponent.SaveChanges = (bool)(newvalue ?? false);
        }

        /// <summary>
        /// If SelectVehicle leaves no vehicle selected, the method stops and neither the heading
        /// nor the position changes.
        /// </summary>
        public static void SelectedVehicleIndexPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            // Values that are not int, null included, change nothing.
            if (newvalue is not int index) return;
            mapaRoteiroShapeUi.MapaComponent.SelectVehicle(index);
            if (mapaRoteiroShapeUi.MapaComponent.SelectedVehicle == null)
            {
                return;
            }
            // The heading is the negated vehicle Rotation: a rotation of 30 degrees gives a
            // heading of -30. Assigning it runs SelectedVehicleGpsHeadingPropertyChanged when the
            // value differs, and that callback rotates the vehicle to this absolute angle.
            mapaRoteiroShapeUi.SelectedVehicleGpsHeading = -mapaRoteiroShapeUi.MapaComponent.SelectedVehicle.Rotation;
            // The position is copied only when GetSelectedVehiclePosition returns a value.
            // Otherwise SelectedVehiclePosicaoGps keeps its previous point.
            if (mapaRoteiroShapeUi.MapaComponent.GetSelectedVehiclePosition() is { } position)
            {
                mapaRoteiroShapeUi.SelectedVehiclePosicaoGps = position;
            }

        }
        /// <summary>
        /// Picks the rotation call from the component's NavigationMode: navigation-mode rotation
        /// when it is on, compass rotation when it is off. Values that are not ArcDegree, null
        /// included, do nothing.
        /// </summary>
        public static void SelectedVehicleGpsHeadingPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            if (newvalue is not ArcDegree heading) return;
            if (mapaRoteiroShapeUi.MapaComponent.NavigationMode)
            {
                mapaRoteiroShapeUi.MapaComponent.RotateVehicleNavigationModeAbsoluteAngle(heading);
            }
            else
            {
                mapaRoteiroShapeUi.MapaComponent.RotateVehicleCompasAbsoluteAngle(heading);
            }
        }

        public static void DistanciaMaximaKdTreeEmMetrosPropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            if (newvalue is not double maximumDistance) return;
            mapaRoteiroShapeUi.MapaComponent.SetDistanceMaximaKdTree(maximumDistance);
        }

        /// <summary>
        /// Values that are not int are ignored. Otherwise the new geometry limit goes straight to
        /// MapaComponent.
        /// </summary>
        public static void QuantidadeMaximaGeometriasKdTreePropertyChanged(BindableObject bindable, object? oldvalue, object? newvalue)
        {
            if (bindable is not MapaShapeUI mapaRoteiroShapeUi) return;
            if (newvalue is not int maximumGeometries) return;
            mapaRoteiroShapeUi.MapaComponent.SetQuantidadeMaximaGeometriasKdTree(maximumGeometries);
        }

        public void Centralize()
        {
            MapaComponent.Centralize();
            MapaComponent.InvalidateDrawMapa(false);
        }

        public void VistaAerea()
        {
            // Navigation mode is switched off through the property, so the bound value and the drawing agree.
            NavigationMode = false;
            MapaComponent.VistaAerea();
        }

        /// <summary>
        /// After adding, the layer's selected index is copied into SelectedVehicleIndex. When that
        /// differs from the current value, the index callback selects the vehicle and syncs its
        /// heading and position. CurrentVehiclesIndex then rises by one, so the first vehicle after
        /// a clear is counted as 0.
        /// </summary>
        public void AddVehicle(float implementWidth, int numberOfSections)
        {
            MapaComponent.AddVehicle(implementWidth, numberOfSections);
            SelectedVehicleIndex = MapaComponent.LayerVehicles.SelectedVehicleIndex;
            CurrentVehiclesIndex++;
        }

        public void ZoomIn() => MapaComponent.ZoomIn();
        public void ZoomOut() => MapaComponent.ZoomOut();

        /// <summary>
        /// Primitives are cleared first. Vehicles go through the virtual ClearAllVehicles, so any
        /// override also runs here and the vehicle counter is reset.
        /// </summary>
        public void ClearAllPrimitivesAndVehicles()
        {
            MapaComponent.ClearAllPrimitives();
            ClearAllVehicles();
        }
        public void SetPerspectivePlus() => MapaComponent.SetPerspectivePlus();
        public void SetPerspectiveMinus() => MapaComponent.SetPerspectiveMinus();
        public void RotateVehicleNavigationModeOnAngleIncrement(double angleIncrement) => MapaComponent.RotateVehicleNavigationModeOnAngleIncrement(angleIncrement);
        public void RotateVehicleCompasAngleIncrement(ArcDegree angleIncrement, int vehicleIndex = -1) => MapaComponent.RotateVehicleCompasAngleIncrement(angleIncrement, vehicleIndex);
        /// <summary>
        /// SetManobra takes a Position2D, while the left and right forms below take a Point2D. All
        /// three forward their arguments unchanged.
        /// </summary>
        public void SetManobra(Metre size, Paint paint, Position2D point, ArcDegree angle, bool direita)
        {
            MapaComponent.SetManobra(size, paint, point, angle, direita);
        }
        public void SetManobraEsquerda(Metre size, Paint paint, Point2D point, ArcDegree angle)
        {
            MapaComponent.SetManobraEsquerda(size, paint, point, angle);
        }

        public void SetManobraDireita(Metre size, Paint paint, Point2D point, ArcDegree angle)
        {
            MapaComponent.SetManobraDireita(size, paint, point, angle);
        }

        /// <summary>
        /// The vehicle is rotated before it is moved, with the rotation call chosen by
        /// MapaComponent.NavigationMode. Neither SelectedVehicleGpsHeading nor
        /// SelectedVehiclePosicaoGps is written, so bound sources keep their old values and no
        /// callbacks run.
        /// </summary>
        public void SetSelectedVehiclePositionAndHeading(Position2D position2D, ArcDegree angle)
        {
            if (MapaComponent.NavigationMode)
            {
                MapaComponent.RotateVehicleNavigationModeAbsoluteAngle(angle);
            }
            else
            {
                MapaComponent.RotateVehicleCompasAbsoluteAngle(angle);
            }
            MapaComponent.SetSelectedVehiclePosition(position2D);
        }
        /// <summary>
        /// Uses the same order and mode test as SetSelectedVehiclePositionAndHeading, but each call
        /// targets the vehicle at index instead of the selected one.
        /// </summary>
        public void SetVehiclePositionAndHeading(Position2D position2D, ArcDegree angle, int index)
        {
            if (MapaComponent.NavigationMode)
            {
                MapaComponent.RotateVehicleNavigationModeAbsoluteAngle(angle, index);
            }
            else
            {
                MapaComponent.RotateVehicleCompasAbsoluteAngle(angle, index);
            }
            MapaComponent.SetVehiclePosition(position2D, index);
        }

        protected virtual void ClearAllVehicles()
        {
            MapaComponent.ClearAllVehicles();
            // The next added vehicle takes index 0 again, as in the cleared vehicle layer.
            CurrentVehiclesIndex = -1;

        }

        /// <summary>
        /// After the reset, the next AddImage or first AddBandeira records index 0.
        /// </summary>
        protected void ClearAllImages()
        {
            MapaComponent.ClearAllImages();
            CurrentImageIndex = -1;
        }
        /// <summary>
        /// The flag is one image reused. The first call adds it, raises CurrentImageIndex and
        /// stores that index under "Bandeira" in ImageIndexDictionary; later calls find the key and
        /// only move that image. Example: with images 0 and 1 present, the flag gets index 2, and
        /// later calls reposition image 2.
        /// </summary>
        protected void AddBandeira(Position2D position2D)
        {
            if (!MapaComponent.ImageIndexDictionary.TryGetValue("Bandeira", out var index))
            {
                MapaComponent.AddBandeira(position2D);
                CurrentImageIndex++;
                MapaComponent.ImageIndexDictionary.Add("Bandeira", CurrentImageIndex);
            }
            else
            {
                MapaComponent.SetSpecificImagePosition(position2D, index);
            }
        }

        private void CreateIcon(IconInformation icon)
        {
            MapaComponent.CreateIcon(icon);
        }

        private void RemoveIcon(IconInformation icon)
        {
            MapaComponent.RemoveIcon(icon);
        }

        private void ClearIcons()
        {
            MapaComponent.ClearIcons();
        }

        /// <summary>
        /// Adding one after each image keeps the counter equal to the index AddBandeira records
        /// when it adds a flag.
        /// </summary>
        private void AddImage(Position2D position2D, ImageWrapper image, Rectangle2D rectangle)
        {
            MapaComponent.AddImage(position2D, image, rectangle);
            CurrentImageIndex++;
        }

    }
}
