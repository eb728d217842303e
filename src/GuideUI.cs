/*
 * Presents a GuideLayers drawing object, built with SkiaSharp screen and image factories, as a
 * MAUI control whose state is driven through bindable properties and public methods. Each
 * property's static changed callback casts the new value and forwards it to guideLayers, so
 * setting a property in XAML or code moves the vehicle, rotates its compass, toggles navigation,
 * zooms or centres the view. The ShapeMap callback is the heaviest path: it clears the three shape
 * layers, converts the map's points, polylines and polygons from X/Y into latitude/longitude
 * positions, and adds them back. The public methods are thin pass-throughs, and the Add methods
 * first push the control's current Width and Height into guideLayers.
 */
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Drawing.Presentation.Maui;
using System.Collections.ObjectModel;
using Solribex.Apresentacao.Graficos.Relatorio;
using Solribex.Apresentacao.Graficos.Relatorio.Strategies;
using Solribex.Apresentacao.Graficos.Guide;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp;

namespace Solribex.Apresentacao.Graficos.Maui
{
    /// <summary>
    /// Componente gráfco exclusivo para exibição de mapas via Maui.
    /// </summary>
    public class GuideUI : MauiComponent
    {
        /// <summary>
        /// The one drawing object behind the control. Every property callback and public method
        /// forwards to it, and BareComponent hands it to the base class, so what the control shows
        /// is this object's state.
        /// </summary>
        private GuideLayers guideLayers;

        /// <summary>
        /// Created with one entry, Position2D.Zero. The getter returns the collection itself, so
        /// callers can add to or remove from it.
        /// </summary>
        private Collection<Position2D> positionsTest;
        public Collection<Position2D> PositionsTest
        {
            get => positionsTest;
        }

        /// <summary>
        /// Exposes the same instance the control draws. Calling its Add methods directly skips the
        /// SetPixelWidthAndHeight(Width, Height) step that this class's Add wrappers perform first.
        /// </summary>
        public GuideLayers GuideLayers
        {
            get => guideLayers;
        }

        /// <summary>
        /// Assigns guideLayers before any property can change, because every changed callback
        /// reaches guideLayers through the GuideUI instance.
        /// </summary>
        public GuideUI()
            : base(false)
        {
            guideLayers = new GuideLayers(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory());

            positionsTest = new Collection<Position2D>()
            {
                Position2D.Zero
            };
        }

        #region [ VehicleVisibility ]

        /// <summary>
        /// The binding mode is TwoWay, so a change made on the control is written back to a bound
        /// source. The effect on the drawing happens only in the propertyChanged callback. The
        /// default is false.
        /// </summary>
        public static readonly BindableProperty VehicleVisibilityProperty = BindableProperty.Create(
            propertyName: "VehicleVisibility",
            returnType: typeof(bool),
            declaringType: typeof(bool),
            defaultValue: false,
            propertyChanged: VisibilityPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public bool VehicleVisibility
        {
            get => (bool)GetValue(VehicleVisibilityProperty);
            set
            {
                // An equal value returns before SetValue, so neither the changed callback nor
                // OnPropertyChanged runs for it.
                if (VehicleVisibility == value) return;

                SetValue(VehicleVisibilityProperty, value);
                OnPropertyChanged(nameof(VehicleVisibility));
            }
        }

        /// <summary>
        /// Ignores bindables that are not a GuideUI. It casts newValue to bool and shows or hides
        /// the vehicle layer with it.
        /// </summary>
        private static void VisibilityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI guide && oldValue != newValue)
            {
                guide.guideLayers.ShowVehicle((bool)newValue);
            }
        }

        #endregion

        #region [ VehiclePosition ]

        /// <summary>
        /// Defaults to Position2D.Zero. The changed callback forwards each new position to the same
        /// guideLayers call that UpdateVehiclePosition uses.
        /// </summary>
        public static readonly BindableProperty VehiclePositionProperty = BindableProperty.Create(
            propertyName: "VehiclePosition",
            returnType: typeof(Position2D),
            declaringType: typeof(Position2D),
            defaultValue: Position2D.Zero,
            propertyChanged: PositionPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);
        public Position2D VehiclePosition
        {
            get => (Position2D)GetValue(VehiclePositionProperty);
            set
            {
                // Uses Position2D's default equality comparer, so the type's own Equals decides
                // whether the new position counts as unchanged and returns early.
                if (EqualityComparer<Position2D>.Default.Equals(VehiclePosition, value)) return;

                SetValue(VehiclePositionProperty, value);
                OnPropertyChanged(nameof(VehiclePosition));
            }
        }

        /// <summary>
        /// Passes the new position as it is. No conversion or validation happens here.
        /// </summary>
        private static void PositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI guide && oldValue != newValue)
            {
                guide.guideLayers.SetVehiclePosition((Position2D)newValue);
            }
        }

        #endregion

        #region [ VehicleAngleCompas ]

        /// <summary>
        /// Defaults to ArcDegree.Zero.
        /// </summary>
        public static readonly BindableProperty VehicleAngleCompasProperty = BindableProperty.Create(
            propertyName: "VehicleAngleCompas",
            returnType: typeof(ArcDegree),
            declaringType: typeof(ArcDegree),
            defaultValue: ArcDegree.Zero,
            propertyChanged: AngleCompasPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public ArcDegree VehicleAngleCompas
        {
            get => (ArcDegree)GetValue(VehicleAngleCompasProperty);
            set
            {
                if (VehicleAngleCompas == value) return;

                SetValue(VehicleAngleCompasProperty, value);
                OnPropertyChanged(nameof(VehicleAngleCompas));
            }
        }

        /// <summary>
        /// Passes the new angle itself to RotateVehicleCompas, not its difference from oldValue.
        /// </summary>
        private static void AngleCompasPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI guide && oldValue != newValue)
            {
                guide.guideLayers.RotateVehicleCompas((ArcDegree)newValue);
            }
        }
        
        #endregion

        #region [ ShapeMap ]

        /// <summary>
        /// Defaults to null, and no shapes are drawn for the default. Setting a new ShapeMap
        /// instance rebuilds every shape layer.
        /// </summary>
        public static readonly BindableProperty ShapeMapProperty = BindableProperty.Create(
            propertyName: "ShapeMap",
            returnType: typeof(ShapeMap),
            declaringType: typeof(ShapeMap),
            defaultValue: null,
            propertyChanged: ShapeMapPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public ShapeMap ShapeMap
        {
            get => (ShapeMap)GetValue(ShapeMapProperty);
            set
            {
                // Uses the static object.Equals, which accepts null on either side. Two null maps,
                // or a map equal to the current one, return early.
                if (Equals(ShapeMap, value)) return;

                SetValue(ShapeMapProperty, value);
                OnPropertyChanged(nameof(ShapeMap));
            }
        }

        /// <summary>
        /// Rebuilds the point, polyline and polygon layers from the new map. It clears all three
        /// first and then adds each kind only if the map holds any of it. Afterwards it reapplies
        /// vehicle visibility.
        /// </summary>
        private static void ShapeMapPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI guide && oldValue != newValue)
            {
                // A null or non-ShapeMap value returns before anything is cleared, so shapes drawn
                // from the previous map stay on screen.
                if (newValue is not ShapeMap shapeMap)
                {
                    return;
                }

                // Clearing first makes a new map replace the old drawing instead of stacking on
                // it. A map with no shapes therefore leaves all three layers empty.
                guide.ClearAllPolygonos();
                guide.ClearAllPontos();
                guide.ClearAllPolyLines();

                // Collects the Point2D of every PointShape, in the map's order. Other shape kinds
                // are picked up by the sections below.
                List<Point2D> pontos = shapeMap.Shapes
                    .OfType<PointShape>()
                    .Select(point => point.Point)
                    .ToList();

                if (pontos.Count > 0)
                {
                    Collection<Position2D> geoPosition = new();

                    foreach (var ponto in pontos)
                    {
                        // Y becomes latitude and X becomes longitude, because Position2D takes
                        // latitude first, as the named arguments in LoadTelemetria show. For
                        // example, X = 10, Y = 50 gives latitude 50° and longitude 10°.
                        geoPosition.Add(new Position2D(new ArcDegree(ponto.Y), new ArcDegree(ponto.X)));
                    }

                    // The extent is measured in metres on both axes. The span on each axis is
                    // max minus min.
                    double longitudeMinima = geoPosition.Min(x => x.Longitude.Metre.Value);
                    double longitudeMaxima = geoPosition.Max(x => x.Longitude.Metre.Value);
                    double latitudeMinima = geoPosition.Min(y => y.Latitude.Metre.Value);
                    double latitudeMaxima = geoPosition.Max(y => y.Latitude.Metre.Value);
                    // The larger of the two spans sets the point size. For spans of 400 m
                    // east–west and 150 m north–south, maiorLado is 400.
                    double maiorLado = Math.Max(longitudeMaxima - longitudeMinima, latitudeMaxima - latitudeMinima);

                    float size;
                    // When the east–west span is the longer one, it is divided by the control
                    // width; otherwise the latitude span is divided by the height. For example, a
                    // 400 m longitude span over a 200 px wide control gives 400 / 200 * 4 = 8.
                    // Before layout, Height and Width can be zero or negative, and the division
                    // then gives infinity or a negative size.
                    if (longitudeMaxima - longitudeMinima > latitudeMaxima - latitudeMinima)
                    {
                        // With a single point, or with all points at one spot, both spans are 0,
                        // so size is 0 whenever Width is non-zero.
                        size = (float) (maiorLado / guide.Width * 4);
                    }
                    else
                    {
                        // Equal spans also take this branch. For example, a 300 m latitude span
                        // over a 600 px tall control gives 300 / 600 * 4 = 2.
                        size = (float) (maiorLado / guide.Height * 4);
                    }

                    // Passes an empty sensor collection, so the points are added with no sensor
                    // values and at the size computed above.
                    guide.AddToLayerPontos(geoPosition, new Collection<Sensors>(), size);
                }

                // Each PolyLineShape can hold several PolyLine2D, and each of them becomes its own
                // GeoPolyLine2D.
                List<PolyLineShape> polyLines = shapeMap.Shapes
                    .OfType<PolyLineShape>()
                    .ToList();

                if (polyLines.Count > 0)
                {
                    Collection<Position2D> geoPosition;
                    Collection<GeoPolyLine2D> geoPolyLines = new();

                    // SelectMany flattens the polylines of every shape into one sequence. A map
                    // with two PolyLineShapes of two lines each yields four GeoPolyLine2D.
                    foreach (PolyLine2D polyLine in polyLines.SelectMany(lineShape => lineShape.PolyLines))
                    {
                        // A fresh collection per line keeps vertices from leaking into the next
                        // line.
                        geoPosition = new();
                        foreach (Point2D geoPoint in polyLine)
                        {
                            // Uses the same Y-to-latitude and X-to-longitude swap as the points,
                            // keeping vertex order.
                            geoPosition.Add(new(new ArcDegree(geoPoint.Y), new ArcDegree(geoPoint.X)));
                        }

                        // ToArray copies the vertices, so reassigning geoPosition on the next
                        // iteration leaves this line intact.
                        geoPolyLines.Add(new(geoPosition.ToArray()));
                    }

                    // All polylines are added in one call, again with an empty sensor collection.
                    guide.AddToLayerPolyLine(geoPolyLines, new Collection<Sensors>());
                }

                List<PolygonShape> polygons = shapeMap.Shapes
                    .OfType<PolygonShape>()
                    .ToList();

                if (polygons.Count != 0)
                {
                    Collection<Position2D> geoPosition;
                    Collection<GeoPolygon2D> geoPolygons = new();

                    // The nested loops flatten every Polygon2D of every PolygonShape into one
                    // list. Each polygon keeps its own vertex order and becomes one GeoPolygon2D.
                    foreach (PolygonShape shape in polygons)
                        foreach (Polygon2D polygon in shape.Polygons)
                        {
                            // A new vertex collection per polygon. As with the lines, ToArray
                            // below takes a copy before the variable is reused.
                            geoPosition = new();
                            foreach (Point2D geoPoint in polygon)
                            {
                                geoPosition.Add(new(new ArcDegree(geoPoint.Y), new ArcDegree(geoPoint.X)));
                            }

                            geoPolygons.Add(new(geoPosition.ToArray()));
                        }

                    // All polygons are added together, without sensor data.
                    guide.AddToLayerPolygonos(geoPolygons, new Collection<Sensors>());
                }

                // The vehicle is shown after a map load as VehicleVisibility says.
                guide.ShowVehicle(guide.VehicleVisibility);
            }
        }

        #endregion

        #region [ Zoom ]

        /// <summary>
        /// Only the direction of a change matters, not its size. The value starts at 0.
        /// </summary>
        public static readonly BindableProperty ZoomProperty = BindableProperty.Create(
            propertyName: "Zoom",
            returnType: typeof(int),
            declaringType: typeof(int),
            defaultValue: 0,
            propertyChanged: ZoomPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public int Zoom
        {
            get
            {
                return (int)GetValue(ZoomProperty);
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
            if (bindable is GuideUI guide && oldValue != newValue)
            {
                // A null oldValue counts as 0. For example, going from 0 to 3 calls ZoomIn once,
                // and going from 3 to 1 calls ZoomOut once.
                int valorAntigo = oldValue == null ? 0 : (int)oldValue;
                int valorNovo = (int)newValue;

                // Any new value not greater than the old one, including an equal one, takes the
                // ZoomOut branch. Each change makes exactly one zoom step.
                if (valorNovo > valorAntigo)
                {
                    guide.ZoomIn();
                }
                else
                {
                    guide.ZoomOut();
                }
            }
        }

        #endregion

        #region [ VehicleOnCenter ]

        /// <summary>
        /// Its value is forwarded unchanged to SetNavigationMode, and it defaults to false.
        /// </summary>
        public static readonly BindableProperty VehicleOnCenterProperty = BindableProperty.Create(
            propertyName: "VehicleOnCenter",
            returnType: typeof(bool),
            declaringType: typeof(bool),
            defaultValue: false,
            propertyChanged: VehicleOnCenterPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public bool VehicleOnCenter
        {
            get
            {
                return (bool)GetValue(VehicleOnCenterProperty);
            }

            set
            {
                if (VehicleOnCenter == value) return;

                SetValue(VehicleOnCenterProperty, value);
                OnPropertyChanged(nameof(VehicleOnCenter));
            }
        }

        private static void VehicleOnCenterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI guide && oldValue != newValue)
            {
                // Passes the bool straight through. The public SetNavigationMode method reaches
                // the same call without updating this property.
                guide.SetNavigationMode((bool)newValue);
            }
        }

        #endregion

        #region [ CentralizeVehicle ]

        /// <summary>
        /// Works as a trigger. Its bool value is never read in the callback, only the fact that it
        /// changed.
        /// </summary>
        public static readonly BindableProperty CentralizeVehicleProperty = BindableProperty.Create(
            propertyName: "CentralizeVehicle",
            returnType: typeof(bool),
            declaringType: typeof(bool),
            defaultValue: false,
            propertyChanged: CentralizeVehiclePropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public bool CentralizeVehicle
        {
            get
            {
                return (bool)GetValue(CentralizeVehicleProperty);
            }

            set
            {
                if (CentralizeVehicle == value) return;

                SetValue(CentralizeVehicleProperty, value);
                OnPropertyChanged(nameof(CentralizeVehicle));
            }
        }

        /// <summary>
        /// Every change calls Centralize, false to true and true to false alike. To centre again,
        /// set the opposite of the current value.
        /// </summary>
        private static void CentralizeVehiclePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is GuideUI guide && oldValue != newValue)
            {
                try
                {
                    guide.Centralize();
                }
                catch (InvalidOperationException)
                {
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gives the base MauiComponent the guideLayers instance as the component it presents.
        /// </summary>
        protected override Solribex.Drawing.Presentation.Component BareComponent => guideLayers;

        /// <summary>
        /// Carrega as telemetrias de teste.
        /// </summary>
        public void LoadTelemetria()
        {
            // Loads a fixed test set into all three telemetry layers. It draws 20 points from
            // LoadPoints, five connected segments and one polygon, each with the same
            // yellow-to-red legend and legend sensor index 0.
            Collection<Position2D> positions = LoadPoints();

            #region [ Telemetria Pontual ]

            // One Sensors entry per position, in the same order: 20 entries for the 20 points of
            // LoadPoints, each holding two float values.
            Collection<Sensors> sensortoPoints = new();
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 0, 5 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 5, 10 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 10, 11 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 5, 9 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 5, 4 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 2, 3 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 1, 6 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 7, 9 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 2, 5 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 6, 12 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 9, 11 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 10, 16 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 6, 8 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 8, 17 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 3, 20 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 4, 13 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 4, 16 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 9, 18 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 10, 10 })));
            sensortoPoints.Add(new Sensors(new Collection<float>(new List<float>() { 4, 2 })));

            // The legend runs from yellow to red over 0 to 15. The size parameter is left at its
            // default of 1.
            AddTelemetriaPontoal(positions, sensortoPoints, new LegendaAscendingCustomStrategy(
                from: Colors.Yellow,
                to: Colors.Red,
                min: 0,
                max: 15), 0);

            #endregion

            #region [ Telemetria Intermitente ]

            // Five two-vertex segments. Each starts where the previous one ended, so together they
            // trace the first six points of LoadPoints in order.
            Collection<GeoPolyLine2D> lista_GeoPolyLine = new();
            lista_GeoPolyLine.Add(new GeoPolyLine2D(
                new Position2D(
                    latitude: new ArcDegree(63.9915941425806),
                    longitude: new ArcDegree(-22.6055033727519)),
                new Position2D(
                    latitude: new ArcDegree(63.9915567073094),
                    longitude: new ArcDegree(-22.6054455902061))));
            lista_GeoPolyLine.Add(new GeoPolyLine2D(
                new Position2D(
                    latitude: new ArcDegree(63.9915567073094),
                    longitude: new ArcDegree(-22.6054455902061)),
                new Position2D(
                    latitude: new ArcDegree(63.9915100150272),
                    longitude: new ArcDegree(-22.6054160448891))));
            lista_GeoPolyLine.Add(new GeoPolyLine2D(
                new Position2D(
                    latitude: new ArcDegree(63.9915100150272),
                    longitude: new ArcDegree(-22.6054160448891)),
                new Position2D(
                    latitude: new ArcDegree(63.9914627696708),
                    longitude: new ArcDegree(-22.6054228785733))));
            lista_GeoPolyLine.Add(new GeoPolyLine2D(
                new Position2D(
                    latitude: new ArcDegree(63.9914627696708),
                    longitude: new ArcDegree(-22.6054228785733)),
                new Position2D(
                    latitude: new ArcDegree(63.9914207613776),
                    longitude: new ArcDegree(-22.6054619844821))));
            lista_GeoPolyLine.Add(new GeoPolyLine2D(
                new Position2D(
                    latitude: new ArcDegree(63.9914207613776),
                    longitude: new ArcDegree(-22.6054619844821)),
                new Position2D(
                    latitude: new ArcDegree(63.9913847121242),
                    longitude: new ArcDegree(-22.6055328701972))));

            // Five Sensors entries, one per segment in the same order.
            Collection<Sensors> sensors_PolyLine = new();
            sensors_PolyLine.Add(new Sensors(new Collection<float>(new List<float>() { 19, 1 })));
            sensors_PolyLine.Add(new Sensors(new Collection<float>(new List<float>() { 4, 2 })));
            sensors_PolyLine.Add(new Sensors(new Collection<float>(new List<float>() { 6, 5 })));
            sensors_PolyLine.Add(new Sensors(new Collection<float>(new List<float>() { 8, 10 })));
            sensors_PolyLine.Add(new Sensors(new Collection<float>(new List<float>() { 6, 15 })));

            AddTelemetriaIntermitente(lista_GeoPolyLine, sensors_PolyLine, new LegendaAscendingCustomStrategy(
                from: Colors.Yellow,
                to: Colors.Red,
                min: 0,
                max: 15), 0);

            #endregion

            #region [ Telemetria Continua ]

            // A single polygon whose nine vertices are the first nine points of LoadPoints, in the
            // same order.
            Collection<GeoPolygon2D> listaGeoPoly = new();
            listaGeoPoly.Add(new GeoPolygon2D(
                new Position2D(
                    latitude: new ArcDegree(63.9915941425806),
                    longitude: new ArcDegree(-22.6055033727519)),
                new Position2D(
                    latitude: new ArcDegree(63.9915567073094),
                    longitude: new ArcDegree(-22.6054455902061)),
                new Position2D(
                    latitude: new ArcDegree(63.9915100150272),
                    longitude: new ArcDegree(-22.6054160448891)),
                new Position2D(
                    latitude: new ArcDegree(63.9914627696708),
                    longitude: new ArcDegree(-22.6054228785733)),
                new Position2D(
                    latitude: new ArcDegree(63.9914207613776),
                    longitude: new ArcDegree(-22.6054619844821)),
                new Position2D(
                    latitude: new ArcDegree(63.9913847121242),
                    longitude: new ArcDegree(-22.6055328701972)),
                new Position2D(
                    latitude: new ArcDegree(63.9913613417076),
                    longitude: new ArcDegree(-22.6056228190624)),
                new Position2D(
                    latitude: new ArcDegree(63.9913512897725),
                    longitude: new ArcDegree(-22.6057310308251)),
                new Position2D(
                    latitude: new ArcDegree(63.9913582477318),
                    longitude: new ArcDegree(-22.6058463080453))));

            // One Sensors entry for the one polygon.
            Collection<Sensors> sensors_Polygon = new();
            sensors_Polygon.Add(new Sensors(new Collection<float>(new List<float>() { 8, 10 })));

            AddTelemetriaContinua(listaGeoPoly, sensors_Polygon, new LegendaAscendingCustomStrategy(
                from: Colors.Yellow,
                to: Colors.Red,
                min: 0,
                max: 15), 0);

            #endregion
        }

        /// <summary>
        /// Carrega pontos para serem adicionados
        /// </summary>
        public Collection<Position2D> LoadPoints()
        {
            // Builds a new collection on every call, so callers may change it freely. It holds 20
            // positions, each given latitude first.
            Collection<Position2D> pontos = new Collection<Position2D>();
            pontos.Add(new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)));
            pontos.Add(new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)));
            pontos.Add(new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)));
            pontos.Add(new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)));
            pontos.Add(new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)));
            pontos.Add(new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972)));
            pontos.Add(new Position2D(new ArcDegree(63.9913613417076), new ArcDegree(-22.6056228190624)));
            pontos.Add(new Position2D(new ArcDegree(63.9913512897725), new ArcDegree(-22.6057310308251)));
            pontos.Add(new Position2D(new ArcDegree(63.9913582477318), new ArcDegree(-22.6058463080453)));
            pontos.Add(new Position2D(new ArcDegree(63.9914230047998), new ArcDegree(-22.6060271634361)));
            pontos.Add(new Position2D(new ArcDegree(63.9914677443131), new ArcDegree(-22.6060749216678)));
            pontos.Add(new Position2D(new ArcDegree(63.9915120404391), new ArcDegree(-22.6061044758938)));
            pontos.Add(new Position2D(new ArcDegree(63.9915573732691), new ArcDegree(-22.6061229417795)));
            pontos.Add(new Position2D(new ArcDegree(63.9916021284576), new ArcDegree(-22.606131844057)));
            pontos.Add(new Position2D(new ArcDegree(63.9916497767171), new ArcDegree(-22.6061329784185)));
            pontos.Add(new Position2D(new ArcDegree(63.9916949853604), new ArcDegree(-22.6061293033426)));
            pontos.Add(new Position2D(new ArcDegree(63.9917459769487), new ArcDegree(-22.606116654579)));
            pontos.Add(new Position2D(new ArcDegree(63.9918390844397), new ArcDegree(-22.6059998970819)));
            pontos.Add(new Position2D(new ArcDegree(63.9918228920508), new ArcDegree(-22.6057829723848)));
            pontos.Add(new Position2D(new ArcDegree(63.9917854727244), new ArcDegree(-22.6057133867083)));
            

            return pontos;
        }

        /// <summary>
        /// Adiciona pontos na layer de pontos
        /// </summary>
        public void AddTelemetriaPontoal(Collection<Position2D> points, Collection<Sensors> sensoresPoints, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0, float size = 1)
        {
            // Pushes the control's current Width and Height into guideLayers before adding data,
            // so the new data is placed using the present control size. Each Add wrapper below
            // does the same.
            guideLayers.SetPixelWidthAndHeight(Width, Height);
            guideLayers.AddTelemetriaPontoal(points, sensoresPoints, legendaStrategy, legendaSensorIndex, size);
        }

        /// <summary>
        /// Adds line telemetry, one Sensors entry per GeoPolyLine2D as LoadTelemetria supplies
        /// them. It refreshes the pixel size first.
        /// </summary>
        public void AddTelemetriaIntermitente(Collection<GeoPolyLine2D> geoPolyLine, Collection<Sensors> sensoresArestas, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            guideLayers.SetPixelWidthAndHeight(Width, Height);
            guideLayers.AddTelemetriaIntermitente(geoPolyLine, sensoresArestas, legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Adds polygon telemetry after refreshing the pixel size, in the same way as the point and
        /// line methods.
        /// </summary>
        public void AddTelemetriaContinua(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            guideLayers.SetPixelWidthAndHeight(Width, Height);
            guideLayers.AddTelemetriaContinua(geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Adiciona os pontos diferentes de sensores
        /// </summary>
        public void AddToLayerPontos(Collection<Position2D> points, Collection<Sensors> sensoresPoints, float size)
        {
            // This is the path the ShapeMap callback uses for map points. The pixel size is
            // refreshed first with the control's current Width and Height.
            guideLayers.SetPixelWidthAndHeight(Width, Height);
            guideLayers.AddToLayerPontos(points, sensoresPoints, size);
        }

        /// <summary>
        /// Adiciona as conexões entre os pontos diferentes de sensores
        /// </summary>
        public void AddToLayerPolyLine(Collection<GeoPolyLine2D> geoPolyLine, Collection<Sensors> sensoresArestas)
        {
            // Used by the ShapeMap callback for map polylines, after the same pixel-size refresh.
            guideLayers.SetPixelWidthAndHeight(Width, Height);
            guideLayers.AddToLayerPolyLine(geoPolyLine, sensoresArestas);
        }

        /// <summary>
        /// Adiciona a formações dos polígonos entre os sensores que formam poligonos
        /// </summary>
        public void AddToLayerPolygonos(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos)
        {
            // Used by the ShapeMap callback for map polygons, after the same pixel-size refresh.
            guideLayers.SetPixelWidthAndHeight(Width, Height);
            guideLayers.AddToLayerPolygonos(geoPoly, sensoresPolygonos);
        }

        /// <summary>
        /// Cria ou modifica a escala dos trilhos de telemetria.
        /// </summary>
        public void CrearOuModificarEscala(float width, float height, float thickness)
        {
            // Changes the scale with the given width, height and thickness.
            guideLayers.CrearOuModificarEscala(width, height, thickness);

            // Requests a redraw so the new scale shows at once. None of the other wrappers here
            // call InvalidateDraw themselves.
            guideLayers.InvalidateDraw();
        }

        /// <summary>
        /// Unlike the CentralizeVehicle callback, this method catches nothing, so an
        /// InvalidOperationException from guideLayers reaches the caller.
        /// </summary>
        public void Centralize()
        {
            guideLayers.Centralize();
        }

        /// <summary>
        /// Takes one zoom step in. Calling it directly leaves the Zoom property unchanged.
        /// </summary>
        public void ZoomIn()
        {
            guideLayers.ZoomIn();
        }

        /// <summary>
        /// Takes one zoom step out. Like ZoomIn, it does not update the Zoom property.
        /// </summary>
        public void ZoomOut()
        {
            guideLayers.ZoomOut();
        }

        /// <summary>
        /// Sets an explicit pixel size. The next Add call replaces it with the control's own Width
        /// and Height.
        /// </summary>
        public void SetPixelWidthAndHeight(double pixelWidth, double pixelHeight)
        {
            guideLayers.SetPixelWidthAndHeight(pixelWidth, pixelHeight);
        }

        /// <summary>
        /// Applies one legend and legend sensor index to all point telemetry already added to
        /// guideLayers.
        /// </summary>
        public void SetLegendaToAllTelemetriasPontoal(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            guideLayers.SetLegendaToAllTelemetriasPontoal(legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Applies one legend and legend sensor index to all line telemetry already added.
        /// </summary>
        public void SetLegendaToAllTelemetriasIntermitente(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            guideLayers.SetLegendaToAllTelemetriasIntermitente(legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Applies one legend and legend sensor index to all polygon telemetry already added.
        /// </summary>
        public void SetLegendaToAllTelemetriasContinua(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
        {
            guideLayers.SetLegendaToAllTelemetriasContinua(legendaStrategy, legendaSensorIndex);
        }

        /// <summary>
        /// Clears the point layer. The ShapeMap callback calls it, together with the other two
        /// clears, before each rebuild.
        /// </summary>
        public void ClearAllPontos()
        {
            guideLayers.ClearAllPontos();
        }

        public void ClearAllPolyLines()
        {
            guideLayers.ClearAllPolyLines();
        }

        public void ClearAllPolygonos()
        {
            guideLayers.ClearAllPolygonos();
        }
        /// <summary>
        /// Shows or hides the vehicle without going through VehicleVisibility. That property keeps
        /// its value, and the next map load reapplies it.
        /// </summary>
        public void ShowVehicle(bool showVehicle)
        {
            guideLayers.ShowVehicle(showVehicle);
        }

        /// <summary>
        /// Moves the vehicle without setting VehiclePosition, so that property keeps its last value
        /// and a bound source is not updated.
        /// </summary>
        public void UpdateVehiclePosition(Position2D position)
        {
            guideLayers.SetVehiclePosition(position);
        }

        /// <summary>
        /// Sets position and angle in one call. The VehiclePosition and VehicleAngleCompas
        /// properties are left as they were.
        /// </summary>
        public void SetVehiclePositionAndAngle(Position2D position, ArcDegree angle)
        {
            guideLayers.SetVehiclePositionAndAngle(position, angle);
        }

        /// <summary>
        /// Rotates the compass without updating VehicleAngleCompas.
        /// </summary>
        public void RotateVehicleCompas(ArcDegree angle)
        {
            guideLayers.RotateVehicleCompas(angle);
        }

        /// <summary>
        /// Switches navigation mode without updating VehicleOnCenter.
        /// </summary>
        public void SetNavigationMode(bool mode)
        {
            guideLayers.SetNavigationMode(mode);
        }
    }
}
