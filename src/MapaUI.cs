/*
 * A .NET MAUI control that hosts a MapaRelatorioLayers component and hands nearly every public
 * call on to it, so the map model, not the control, holds the drawn telemetry. Callers add point,
 * polyline and polygon telemetry, set legends, read histogram data, clear layers, and rescale,
 * centre or zoom the map. Before each add, the control pushes its current Width and Height into
 * the layers; OnSizeAllocated keeps that size current on layout. Most calls use ?. and do nothing
 * when MapaRelatorioLayers is null. SizePoint is the one piece of state the control holds itself;
 * the point zoom methods change it and then rebuild the sample telemetry.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using Solribex.Apresentacao.Graficos.Relatorio;
using Solribex.Apresentacao.Graficos.Relatorio.Strategies;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Component = Solribex.Drawing.Presentation.Component;
using Microsoft.Maui.Controls;

namespace Solribex.Apresentacao.Graficos.Maui;

/// <summary>
/// The base class draws whatever BareComponent returns, which here is the MapaRelatorioLayers held
/// in the bindable property.
/// </summary>
public class MapaUI : MauiComponent
{
    #region Propriedades e variaveis

    /// <summary>
    /// Backing field for SizePoint, hidden from the debugger view; it starts at 1, which matches
    /// the default size of AddTelemetriaPontoal.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float _sizePoint = 1f;

    /// <summary>
    /// Builds a default MapaRelatorioLayers from a SkiaSharp single-precision screen factory and
    /// image factory, so the property is set from the start unless a caller or binding later
    /// replaces it.
    /// </summary>
    public MapaUI() : base(false) => MapaRelatorioLayers = new(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory());

    /// <summary>
    /// Bindable property with a null default and one-way binding; OnMapaChanged is its
    /// property-changed callback.
    /// </summary>
    public static readonly BindableProperty MapaRelatorioLayersProperty =
        BindableProperty.Create(nameof(MapaRelatorioLayers), typeof(MapaRelatorioLayers), typeof(MapaUI), null,
            BindingMode.OneWay, null, OnMapaChanged);

    public MapaRelatorioLayers MapaRelatorioLayers
    {
        get => (MapaRelatorioLayers)GetValue(MapaRelatorioLayersProperty);
        set
        {
            // Skips SetValue and both notifications when the new layers equal the current ones.
            if (Equals(MapaRelatorioLayers, value)) return;
            SetValue(MapaRelatorioLayersProperty, value);
            // BareComponent is read from this property, so it is announced as changed as well. A
            // binding that calls SetValue directly skips this setter and gets only the notice from
            // OnMapaChanged.
            OnPropertyChanged(nameof(BareComponent));
            OnPropertyChanged(nameof(MapaRelatorioLayers));
        }
    }

    /// <summary>
    /// Point size passed to AddTelemetriaPontoal by LoadTelemetria; ZoomInPoint and ZoomOutPoint
    /// change it in steps of 0.2.
    /// </summary>
    public float SizePoint
    {
        get => _sizePoint;
        set
        {
            // Exact float comparison, so a new value that equals the old one raises no
            // PropertyChanged.
            if (_sizePoint == value) return;
            _sizePoint = value;
            OnPropertyChanged(nameof(SizePoint));
        }
    }

    /// <summary>
    /// Hands the current layers to the base class as the component to draw, so replacing
    /// MapaRelatorioLayers replaces what is drawn.
    /// </summary>
    protected override Component BareComponent => MapaRelatorioLayers;

    #endregion Propriedades e variaveis

    #region Testes Adição

    /// <summary>
    /// Fills all three telemetry kinds with fixed sample geometry and sensor values, using
    /// SizePoint as the point size. Every run adds new layers, so the callers below clear the old
    /// ones first.
    /// </summary>
    public void LoadTelemetria()
    {
        #region Dados Pontuais

        // Twenty sample positions, each built from two ArcDegree values.
        Collection<Position2D> points = new Collection<Position2D>
        {
            new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)),
            new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
            new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
            new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
            new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
            new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972)),
            new Position2D(new ArcDegree(63.9913613417076), new ArcDegree(-22.6056228190624)),
            new Position2D(new ArcDegree(63.9913512897725), new ArcDegree(-22.6057310308251)),
            new Position2D(new ArcDegree(63.9913582477318), new ArcDegree(-22.6058463080453)),
            new Position2D(new ArcDegree(63.9914230047998), new ArcDegree(-22.6060271634361)),
            new Position2D(new ArcDegree(63.9914677443131), new ArcDegree(-22.6060749216678)),
            new Position2D(new ArcDegree(63.9915120404391), new ArcDegree(-22.6061044758938)),
            new Position2D(new ArcDegree(63.9915573732691), new ArcDegree(-22.6061229417795)),
            new Position2D(new ArcDegree(63.9916021284576), new ArcDegree(-22.606131844057)),
            new Position2D(new ArcDegree(63.9916497767171), new ArcDegree(-22.6061329784185)),
            new Position2D(new ArcDegree(63.9916949853604), new ArcDegree(-22.6061293033426)),
            new Position2D(new ArcDegree(63.9917459769487), new ArcDegree(-22.606116654579)),
            new Position2D(new ArcDegree(63.9918390844397), new ArcDegree(-22.6059998970819)),
            new Position2D(new ArcDegree(63.9918228920508), new ArcDegree(-22.6057829723848)),
            new Position2D(new ArcDegree(63.9917854727244), new ArcDegree(-22.6057133867083))
        };

        // One Sensors per point in the same order, 20 in all, each holding two float values; index
        // 0 of each is the one read for the point legend in the call below.
        Collection<Sensors> pointsSensors = new Collection<Sensors>
        {
            new Sensors(new Collection<float> {0, 5}),
            new Sensors(new Collection<float> {5, 10}),
            new Sensors(new Collection<float> {10, 11}),
            new Sensors(new Collection<float> {5, 9}),
            new Sensors(new Collection<float> {5, 4}),
            new Sensors(new Collection<float> {2, 3}),
            new Sensors(new Collection<float> {1, 6}),
            new Sensors(new Collection<float> {7, 9}),
            new Sensors(new Collection<float> {2, 5}),
            new Sensors(new Collection<float> {6, 12}),
            new Sensors(new Collection<float> {9, 11}),
            new Sensors(new Collection<float> {10, 16}),
            new Sensors(new Collection<float> {6, 8}),
            new Sensors(new Collection<float> {8, 17}),
            new Sensors(new Collection<float> {3, 20}),
            new Sensors(new Collection<float> {4, 13}),
            new Sensors(new Collection<float> {4, 16}),
            new Sensors(new Collection<float> {9, 18}),
            new Sensors(new Collection<float> {10, 10}),
            new Sensors(new Collection<float> {4, 2})
        };

        #endregion Dados Pontuais

        #region Dados Intermitente

        // Five two-vertex polylines that join the first six sample points in order: point 0 to 1,
        // 1 to 2, up to 4 to 5.
        Collection<GeoPolyLine2D> edges = new Collection<GeoPolyLine2D>
        {
            new GeoPolyLine2D(
                new[]
                {
                    new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)),
                    new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061))
                }),
            new GeoPolyLine2D(
                new[]
                {
                    new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
                    new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891))
                }),
            new GeoPolyLine2D(
                new[]
                {
                    new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
                    new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733))
                }),
            new GeoPolyLine2D(
                new[]
                {
                    new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
                    new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821))
                }),
            new GeoPolyLine2D(
                new[]
                {
                    new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
                    new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972))
                })
        };

        // One Sensors per polyline, five in all, in the same order as the edges.
        Collection<Sensors> edgesSensors = new Collection<Sensors>
        {
            new Sensors(new Collection<float> {19, 1}),
            new Sensors(new Collection<float> {4, 2}),
            new Sensors(new Collection<float> {6, 5}),
            new Sensors(new Collection<float> {8, 10}),
            new Sensors(new Collection<float> {6, 15}),
        };

        #endregion Dados Intermitente

        #region Dados Continuo

        // A single polygon whose vertices are the first nine sample points.
        Collection<GeoPolygon2D> polygons = new Collection<GeoPolygon2D>
        {
            new GeoPolygon2D(new[]
            {
                new Position2D(new ArcDegree(63.9915941425806), new ArcDegree(-22.6055033727519)),
                new Position2D(new ArcDegree(63.9915567073094), new ArcDegree(-22.6054455902061)),
                new Position2D(new ArcDegree(63.9915100150272), new ArcDegree(-22.6054160448891)),
                new Position2D(new ArcDegree(63.9914627696708), new ArcDegree(-22.6054228785733)),
                new Position2D(new ArcDegree(63.9914207613776), new ArcDegree(-22.6054619844821)),
                new Position2D(new ArcDegree(63.9913847121242), new ArcDegree(-22.6055328701972)),
                new Position2D(new ArcDegree(63.9913613417076), new ArcDegree(-22.6056228190624)),
                new Position2D(new ArcDegree(63.9913512897725), new ArcDegree(-22.6057310308251)),
                new Position2D(new ArcDegree(63.9913582477318), new ArcDegree(-22.6058463080453))
            })
        };

        // One Sensors for the single polygon.
        Collection<Sensors> polygonsSensors = new()
        {
            new Sensors(new Collection<float>() { 8, 10 })
        };

        #endregion Dados Continuo

        // All three kinds get a new LegendaAscendingCustomStrategy built from Yellow, Red, 0 and
        // 15; only the point call passes SizePoint, so the point size changes while edges and
        // polygons look the same.
        AddTelemetriaPontoal(points, pointsSensors, new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15), 0, SizePoint);
        AddTelemetriaIntermitente(edges, edgesSensors, new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15));
        AddTelemetriaContinua(polygons, polygonsSensors, new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15));
    }

    #endregion Testes Adição

    #region Adição Caches Componentes

    /// <summary>
    /// Adiciona pontos no layer de pontos de telemetria
    /// </summary>
    /// <param name="points">Coleção de pontos</param>
    /// <param name="sensoresPoints">Coleção de valores dos pontos</param>
    /// <param name="legendaStrategy">Estratégia pata definir legenda</param>
    /// <param name="size">Tamanho do ponto (caso necessário sobescrever o valor padrão 1)</param>
    public void AddTelemetriaPontoal(
        Collection<Position2D> points,
        Collection<Sensors> sensoresPoints,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0,
        float size = 1)
    {
        // Gives the layers the control's current Width and Height before adding, so the new
        // telemetry uses the size known now. Before the first layout MAUI reports -1 for both.
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddTelemetriaPontoal(points, sensoresPoints, legendaStrategy, legendaSensorIndex, size);
    }

    /// <summary>
    /// Adiciona uma poliLine para a telemetria intermitente
    /// </summary>
    /// <param name="geoPolyLine">Coleção de poliLine</param>
    /// <param name="sensoresArestas">Coleção de valores das poliLines</param>
    /// <param name="legendaStrategy">Estratégia pata definir legenda</param>
    public void AddTelemetriaIntermitente(
        Collection<GeoPolyLine2D> geoPolyLine,
        Collection<Sensors> sensoresArestas,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        // Same size refresh as for points, before the polylines are added.
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddTelemetriaIntermitente(geoPolyLine, sensoresArestas, legendaStrategy, legendaSensorIndex);
    }

    /// <summary>
    /// Adiciona um poligono para telemetria continua
    /// </summary>
    /// <param name="geoPoly">Coleção de poligonos</param>
    /// <param name="sensoresPolygonos">Coleção de valores dos poligonos</param>
    /// <param name="legendaStrategy">Estratégia pata definir legenda</param>
    public void AddTelemetriaContinua(
        Collection<GeoPolygon2D> geoPoly,
        Collection<Sensors> sensoresPolygonos,
        LegendWithPaint legendaStrategy,
        int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddTelemetriaContinua(geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex);
    }

    /// <summary>
    /// Adiciona pontos no layer de pontos
    /// </summary>
    /// <param name="points">Coleção de pontos</param>
    /// <param name="sensoresPoints">Coleção de valores dos pontos</param>
    /// <param name="size">Tamanho do ponto que vai aparecer no mapa</param>
    public void AddToLayerPontos(
        Collection<Position2D> points,
        Collection<Sensors> sensoresPoints,
        float size)
    {
        // Unlike AddTelemetriaPontoal, this takes no legend strategy or sensor index, only the
        // point size.
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddToLayerPontos(points, sensoresPoints, size);
    }

    /// <summary>
    /// Adiciona um poligono no layer de Poligonos
    /// </summary>
    /// <param name="geoPoly">Coleção de poligonos</param>
    /// <param name="sensoresPolygonos">Coleção de valores dos poligonos</param>
    public void AddToLayerPolygonos(
        Collection<GeoPolygon2D> geoPoly,
        Collection<Sensors> sensoresPolygonos)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(Width, Height);
        MapaRelatorioLayers?.AddToLayerPolygonos(geoPoly, sensoresPolygonos);
    }

    #endregion Adição Caches

    #region Cria ou Altera Escala e centraliza Componentes

    /// <summary>
    /// Hands width, height and thickness to the layers, then asks for a redraw so the new scale
    /// shows without waiting for another change.
    /// </summary>
    public void CrearOuModificarEscala(float width, float height, float thickness)
    {
        MapaRelatorioLayers?.CrearOuModificarEscala(width, height, thickness);
        MapaRelatorioLayers?.InvalidateDraw();
    }

    #endregion Cria ou Altera Escala

    #region Centralização e zoom do mapa

    /// <summary>
    /// Centring and the two map zoom steps are handled by the layers; with null layers each call
    /// does nothing.
    /// </summary>
    public void Centralize() => MapaRelatorioLayers?.Centralize();

    public void ZoomIn() => MapaRelatorioLayers?.ZoomIn();

    public void ZoomOut() => MapaRelatorioLayers?.ZoomOut();

    #endregion Centralização e zoom do mapa

    #region Pontos

    /// <summary>
    /// Grows points by 0.2 and rebuilds the sample telemetry at the new size. There is no upper
    /// limit.
    /// </summary>
    public void ZoomInPoint()
    {
        SizePoint += 0.2f;
        // Without these clears, LoadTelemetria would add a second set of points, edges and polygons
        // on top of the first, since each Add call appends a layer.
        ClearAllTelemetriasPontual();
        ClearAllTelemetriasIntermitente();
        ClearAllTelemetriasContinua();
        LoadTelemetria();
    }

    public void ZoomOutPoint()
    {
        // Lower bound: starting from 1, the size goes 0.8, 0.6, 0.4 and then about 0.2, where 0.2
        // <= 0.3 stops further steps; float rounding can leave small errors in these values.
        if (SizePoint <= 0.3f) return;
        ClearAllTelemetriasPontual();
        ClearAllTelemetriasIntermitente();
        ClearAllTelemetriasContinua();
        // Lowered after the clears but before LoadTelemetria reads SizePoint, so the rebuilt
        // points use the smaller size.
        SizePoint -= 0.2f;
        LoadTelemetria();
    }

    #endregion Pontos

    #region Pixels

    /// <summary>
    /// Lets a caller set the size used by the layers directly; the next Add call or layout
    /// overwrites it with Width and Height.
    /// </summary>
    public void SetPixelWidthAndHeight(double pixelWidth, double pixelHeight)
    {
        MapaRelatorioLayers?.SetPixelWidthAndHeight(pixelWidth, pixelHeight);
    }

    #endregion Pixels

    #region Setar Legendas e conseguir dados para Histograma

    /// <summary>
    /// The layer index comes first here but is passed last to MapaRelatorioLayers; the three
    /// single-layer setters below share this order.
    /// </summary>
    public void SetLegendaToTelemetriasPontoal(int layerPontosIndex, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToTelemetriasPontoal(legendaStrategy, legendaSensorIndex, layerPontosIndex);
    }

    public void SetLegendaToTelemetriasIntermitente(int layerArestasIndex, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToTelemetriasIntermitente(legendaStrategy, legendaSensorIndex, layerArestasIndex);
    }

    public void SetLegendaToTelemetriasContinua(int layerArestasIndex, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToTelemetriasContinua(legendaStrategy, legendaSensorIndex, layerArestasIndex);
    }

    /// <summary>
    /// These set one legend strategy and sensor index on every layer of one telemetry kind rather
    /// than on a single layer.
    /// </summary>
    public void SetLegendaToAllTelemetriasPontoal(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToAllTelemetriasPontoal(legendaStrategy, legendaSensorIndex);
    }

    public void SetLegendaToAllTelemetriasIntermitente(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToAllTelemetriasIntermitente(legendaStrategy, legendaSensorIndex);
    }

    public void SetLegendaToAllTelemetriasContinua(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0)
    {
        MapaRelatorioLayers?.SetLegendaToAllTelemetriasContinua(legendaStrategy, legendaSensorIndex);
    }

    // Histograma

    public Collection<Legenda> GetDadosParaHistogramaTelemetriaPontoal(int telemetriaIndex)
        => MapaRelatorioLayers.GetDadosParaHistogramaTelemetriaPontoal(telemetriaIndex);

    /// <summary>
    /// None of the histogram getters uses ?., so with null MapaRelatorioLayers they throw
    /// NullReferenceException instead of doing nothing.
    /// </summary>
    public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaPontoal()
        => MapaRelatorioLayers.GetDadosParaHistogramaAllTelemetriaPontoal();

    public Collection<Legenda> GetDadosParaHistogramaTelemetriaIntermitente(int telemetriaIndex)
        => MapaRelatorioLayers.GetDadosParaHistogramaTelemetriaIntermitente(telemetriaIndex);

    public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaIntermitente()
        => MapaRelatorioLayers.GetDadosParaHistogramaAllTelemetriaIntermitente();

    public Collection<Legenda> GetDadosParaHistogramaTelemetriaContinua(int telemetriaIndex)
        => MapaRelatorioLayers.GetDadosParaHistogramaTelemetriaContinua(telemetriaIndex);

    public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaContinua()
        => MapaRelatorioLayers.GetDadosParaHistogramaAllTelemetriaContinua();

    #endregion Setar Legendas

    #region Clear Telemetrias

    /// <summary>
    /// Limpa todas as camadas de telemetria pontual invalidando o desenho
    /// </summary>
    public void ClearAllTelemetriasPontual()
    {
        // Clears only point telemetry layers; ZoomInPoint and ZoomOutPoint call all three clear
        // methods so that LoadTelemetria does not draw on top of old layers.
        MapaRelatorioLayers?.ClearAllTelemetriasPontual();
    }

    /// <summary>
    /// Limpa todas as camadas de telemetria intermitente invalidando o desenho
    /// </summary>
    public void ClearAllTelemetriasIntermitente()
    {
        MapaRelatorioLayers?.ClearAllTelemetriasIntermitente();
    }

    /// <summary>
    /// Limpa todas as camadas de telemetria continua invalidando o desenho
    /// </summary>
    public void ClearAllTelemetriasContinua()
    {
        MapaRelatorioLayers?.ClearAllTelemetriasContinua();
    }

    #endregion Clear Telemetrias

    #region Mudar visibilidade da layer das telemetrias e leganda de telemetrias

    /// <summary>
    /// Runs on each layout pass and keeps the layers' pixel size in step with the space the control
    /// is given.
    /// </summary>
    protected override void OnSizeAllocated(double width, double height)
    {
        // The layers get the new size before the base class handles the allocation.
        MapaRelatorioLayers?.SetPixelWidthAndHeight(width, height);
        base.OnSizeAllocated(width, height);
    }

    #endregion Mudar visibilidade da layer das telemetrias e leganda de telemetrias

    #region Metodo alterações propriedades

    private static void OnMapaChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Raises the change notice only when the instance really differs (reference comparison);
        // it also runs when a binding sets the value through SetValue, which bypasses the CLR
        // setter.
        if (bindable is MapaUI mapControl && oldValue != newValue)
        {
            mapControl.OnPropertyChanged(nameof(MapaRelatorioLayers));
        }
    }

    #endregion Metodo alterações propriedades
}
