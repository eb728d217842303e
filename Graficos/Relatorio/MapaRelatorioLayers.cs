/*
 * Stores report layers of points, lines or polygons. Each Add call converts its shapes to metres
 * once and refits the view to every stored point. A telemetry layer colours each shape by passing
 * the shape's reading at the layer's sensor index through its legend; a plain layer, one with a
 * null legend, uses a fixed colour. Draw orders layers by kind and then plain before telemetry.
 * The legend setters and histogram getters address telemetry layers of one kind by their position
 * among those layers alone. CrearOuModificarEscala renders the scale bar into an image once, and
 * each draw labels it with the distance it spans at the present zoom.
 */
using System.Collections.ObjectModel;
using Solribex.Apresentacao.Graficos.Relatorio.Strategies;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Apresentacao.Graficos.Relatorio
{
    /// <summary>
    /// The telemetry report map: one layer of points, lines or polygons per Add call, in world metres
    /// shown through its own view. A telemetry layer colours each shape by its legend from the shape's
    /// reading at the layer's sensor index; a plain layer (AddToLayer…) takes one colour. Polygons are
    /// drawn under lines and lines under points, plain layers under telemetry; CrearOuModificarEscala
    /// adds a scale bar.
    /// </summary>
    public class MapaRelatorioLayers : SinglePrecisionComponent
    {
        /// <summary>In drawing order.</summary>
        protected enum TipoCamada
        {
            /// <summary>
            /// The declaration order is the drawing order: Draw sorts on this value, so polygons go
            /// under lines and lines under points.
            /// </summary>
            Poligonos,
            Linhas,
            Pontos
        }

        private sealed class Camada
        {
            public TipoCamada Tipo;
            /// <summary>
            /// Shapes in world metres. A point layer holds one-element arrays.
            /// </summary>
            public List<WorldPoint[]> Formas;
            /// <summary>
            /// Parallel to Formas: the entry at shape index i holds that shape's readings.
            /// </summary>
            public Collection<Sensors> Sensores;
            /// <summary>Null for a plain layer.</summary>
            public LegendWithPaint Legenda;
            /// <summary>
            /// Which value of each shape's Sensors the legend reads.
            /// </summary>
            public int SensorIndex;
            /// <summary>Radius of a point, in metres.</summary>
            public float Tamanho;

            /// <summary>
            /// The reading is null when the layer has no sensors, has fewer Sensors than shapes, or
            /// the shape's Sensors has no value at SensorIndex. Such a shape is drawn in SemLeitura
            /// and left out of histograms.
            /// </summary>
            public float? Leitura(int forma) =>
                Sensores is not null && forma < Sensores.Count && SensorIndex < Sensores[forma].Valores.Count
                    ? Sensores[forma].Valores[SensorIndex]
                    : null;
        }

        /// <summary>
        /// Pixels between the scale bar and the left and bottom edges.
        /// </summary>
        private const float MargemEscala = 10;
        private static readonly Color CorCamada = new(0, 90, 200);
        /// <summary>
        /// Fill for a telemetry shape that has no reading.
        /// </summary>
        private static readonly Color SemLeitura = new(150, 150, 150);
        private static readonly Color Contorno = new(60, 60, 60);
        private static readonly Color Preto = new(0, 0, 0);

        private readonly IImageFactory imageFactory;
        private readonly List<Camada> camadas = new();
        /// <summary>
        /// Null until CrearOuModificarEscala runs, so no scale bar is drawn before then; a later
        /// call replaces the image.
        /// </summary>
        private ImageWrapper escala;

        public MapaRelatorioLayers(ISinglePrecisionScreenFactory screenFactory, IImageFactory imageFactory)
            : base(screenFactory) => this.imageFactory = imageFactory;

        /// <summary>World metres to pixels.</summary>
        protected ScreenView View { get; } = new();

        /// <summary>The pixel area; a size below one pixel (before layout) leaves a fit for the first real size.</summary>
        public void SetPixelWidthAndHeight(double pixelWidth, double pixelHeight) =>
            View.Resize((float)pixelWidth, (float)pixelHeight);

        /// <summary>
        /// Each point becomes a one-point shape, so every layer kind is stored the same way.
        /// </summary>
        public void AddTelemetriaPontoal(Collection<Position2D> points, Collection<Sensors> sensors,
            LegendWithPaint legenda, int legendaSensorIndex, float size) =>
            Adicionar(TipoCamada.Pontos, points.Select(point => new[] { point }), sensors, legenda, legendaSensorIndex, size);

        public void AddTelemetriaIntermitente(Collection<GeoPolyLine2D> polyLines, Collection<Sensors> sensors,
            LegendWithPaint legenda, int legendaSensorIndex) =>
            Adicionar(TipoCamada.Linhas, polyLines, sensors, legenda, legendaSensorIndex);

        public void AddTelemetriaContinua(Collection<GeoPolygon2D> polygons, Collection<Sensors> sensors,
            LegendWithPaint legenda, int legendaSensorIndex) =>
            Adicionar(TipoCamada.Poligonos, polygons, sensors, legenda, legendaSensorIndex);

        /// <summary>
        /// Plain layers pass a null legend and sensor index 0. With a null legend, DrawForma and
        /// Telemetrias ignore the sensors.
        /// </summary>
        public void AddToLayerPontos(Collection<Position2D> points, Collection<Sensors> sensors, float size) =>
            Adicionar(TipoCamada.Pontos, points.Select(point => new[] { point }), sensors, null, 0, size);

        public void AddToLayerPolygonos(Collection<GeoPolygon2D> polygons, Collection<Sensors> sensors) =>
            Adicionar(TipoCamada.Poligonos, polygons, sensors, null, 0);

        /// <summary>Adds a layer (a plain one without a legend) and fits all layers in the pixel area.</summary>
        protected void Adicionar(TipoCamada tipo, IEnumerable<IEnumerable<Position2D>> formas, Collection<Sensors> sensores,
            LegendWithPaint legenda, int sensorIndex, float tamanho = 1)
        {
            // The shapes are materialised here, so the lazy Select of the callers is enumerated
            // once and later changes to the source do not reach the map.
            camadas.Add(new Camada
            {
                Tipo = tipo,
                Formas = formas.Select(forma => forma.Select(position => position.ToMetres()).ToArray()).ToList(),
                Sensores = sensores,
                Legenda = legenda,
                SensorIndex = sensorIndex,
                Tamanho = tamanho
            });
            // Every Add refits the view to all layers, which discards any zoom or pan done before.
            Enquadrar();
        }

        /// <summary>Removes the telemetry or the plain layers of one kind.</summary>
        protected void Remover(TipoCamada tipo, bool telemetria)
        {
            // A layer counts as telemetry exactly when it has a legend. Clearing telemetry of one
            // kind keeps the plain layers of that kind. The view is not refitted afterwards.
            camadas.RemoveAll(camada => camada.Tipo == tipo && (camada.Legenda is not null) == telemetria);
            InvalidateDraw();
        }

        public void ClearAllTelemetriasPontual() => Remover(TipoCamada.Pontos, true);

        public void ClearAllTelemetriasIntermitente() => Remover(TipoCamada.Linhas, true);

        public void ClearAllTelemetriasContinua() => Remover(TipoCamada.Poligonos, true);

        /// <summary>A scale bar <paramref name="width"/> by <paramref name="height"/> pixels at the bottom left, its bar <paramref name="thickness"/> thick.</summary>
        public void CrearOuModificarEscala(float width, float height, float thickness) =>
            escala = imageFactory.CreateImage((int)Math.Ceiling(width), (int)Math.Ceiling(height),
                screen => DrawBarra(screen, width, height, thickness));

        /// <summary>Fits all layers in the pixel area; nothing happens when there is none.</summary>
        public virtual void Centralize() => Enquadrar();

        public void ZoomIn()
        {
            View.Zoom(2);
            InvalidateDraw();
        }

        public void ZoomOut()
        {
            View.Zoom(0.5);
            InvalidateDraw();
        }

        /// <summary>False when no layer holds a shape.</summary>
        protected bool Enquadrar()
        {
            // Every point of every shape in every layer, so the view frames the union of all
            // layers.
            var pontos = camadas.SelectMany(camada => camada.Formas).SelectMany(forma => forma).ToList();
            if (pontos.Count == 0)
                return false;
            View.Fit(pontos);
            InvalidateDraw();
            return true;
        }

        /// <summary>
        /// Telemetry layers of one kind in the order they were added. The layerIndex and index
        /// arguments below count within this list only, and an index outside it throws from the
        /// list indexer.
        /// </summary>
        private List<Camada> Telemetrias(TipoCamada tipo) =>
            camadas.Where(camada => camada.Tipo == tipo && camada.Legenda is not null).ToList();

        /// <summary>
        /// Only the legend and sensor index change; the shapes and readings stay. New colours show
        /// at the next draw, and the histograms follow at their next call.
        /// </summary>
        private void SetLegenda(IEnumerable<Camada> alvo, LegendWithPaint legenda, int sensorIndex)
        {
            foreach (Camada camada in alvo)
            {
                camada.Legenda = legenda;
                camada.SensorIndex = sensorIndex;
            }
            InvalidateDraw();
        }

        public void SetLegendaToTelemetriasPontoal(LegendWithPaint legenda, int legendaSensorIndex, int layerIndex) =>
            SetLegenda(new[] { Telemetrias(TipoCamada.Pontos)[layerIndex] }, legenda, legendaSensorIndex);

        public void SetLegendaToTelemetriasIntermitente(LegendWithPaint legenda, int legendaSensorIndex, int layerIndex) =>
            SetLegenda(new[] { Telemetrias(TipoCamada.Linhas)[layerIndex] }, legenda, legendaSensorIndex);

        public void SetLegendaToTelemetriasContinua(LegendWithPaint legenda, int legendaSensorIndex, int layerIndex) =>
            SetLegenda(new[] { Telemetrias(TipoCamada.Poligonos)[layerIndex] }, legenda, legendaSensorIndex);

        public void SetLegendaToAllTelemetriasPontoal(LegendWithPaint legenda, int legendaSensorIndex) =>
            SetLegenda(Telemetrias(TipoCamada.Pontos), legenda, legendaSensorIndex);

        public void SetLegendaToAllTelemetriasIntermitente(LegendWithPaint legenda, int legendaSensorIndex) =>
            SetLegenda(Telemetrias(TipoCamada.Linhas), legenda, legendaSensorIndex);

        public void SetLegendaToAllTelemetriasContinua(LegendWithPaint legenda, int legendaSensorIndex) =>
            SetLegenda(Telemetrias(TipoCamada.Poligonos), legenda, legendaSensorIndex);

        /// <summary>
        /// A histogram for a single telemetry layer. The All variants below merge every telemetry
        /// layer of that kind.
        /// </summary>
        public Collection<Legenda> GetDadosParaHistogramaTelemetriaPontoal(int index) =>
            Histograma(new[] { Telemetrias(TipoCamada.Pontos)[index] });

        public Collection<Legenda> GetDadosParaHistogramaTelemetriaIntermitente(int index) =>
            Histograma(new[] { Telemetrias(TipoCamada.Linhas)[index] });

        public Collection<Legenda> GetDadosParaHistogramaTelemetriaContinua(int index) =>
            Histograma(new[] { Telemetrias(TipoCamada.Poligonos)[index] });

        public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaPontoal() => Histograma(Telemetrias(TipoCamada.Pontos));

        public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaIntermitente() => Histograma(Telemetrias(TipoCamada.Linhas));

        public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaContinua() => Histograma(Telemetrias(TipoCamada.Poligonos));

        /// <summary>
        /// The legend ranges with the number of shapes in each; layers sharing a range (bounds and colour)
        /// count into one entry. A shape without a reading, or with one outside every range, is not counted.
        /// </summary>
        private static Collection<Legenda> Histograma(IEnumerable<Camada> alvo)
        {
            var histograma = new Collection<Legenda>();
            // Finds or adds the entry for a range. Floats and colour are compared exactly, so
            // ranges that differ only slightly get separate entries.
            Legenda Entrada(Legenda faixa)
            {
                Legenda entrada = histograma.FirstOrDefault(h => h.Minimo == faixa.Minimo && h.Maximo == faixa.Maximo && h.Cor == faixa.Cor);
                if (entrada is null)
                    histograma.Add(entrada = new Legenda(faixa.Minimo, faixa.Maximo, faixa.Cor));
                return entrada;
            }

            foreach (Camada camada in alvo)
            {
                // Entries are made for all of the layer's ranges before any counting, so empty
                // ranges still appear, with count 0, in the order first met.
                List<Legenda> entradas = camada.Legenda.Legendas.Select(Entrada).ToList();
                for (int i = 0; i < camada.Formas.Count; i++)
                    if (camada.Leitura(i) is float leitura && camada.Legenda.IndexOf(leitura) is var faixa and >= 0)
                        entradas[faixa].Quantidade++;
            }
            return histograma;
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            // The view is resized at each draw so projections use the present screen size.
            View.Resize(screen.Width, screen.Height);
            // OrderBy is stable, so layers of the same kind and class keep the order they were
            // added in. ThenBy puts false first, which draws plain layers under telemetry.
            foreach (Camada camada in camadas.OrderBy(camada => camada.Tipo).ThenBy(camada => camada.Legenda is not null))
                for (int i = 0; i < camada.Formas.Count; i++)
                    DrawForma(screen, camada, i);
            if (escala is not null)
                DrawEscala(screen);
        }

        private void DrawForma(ISinglePrecisionScreen screen, Camada camada, int forma)
        {
            // Shapes are projected again at every draw because zoom and size can change between
            // draws.
            Point2D[] pixels = Array.ConvertAll(camada.Formas[forma], point => View.ToScreen(point));
            if (pixels.Length == 0)
                return;
            // A plain layer takes CorCamada. A telemetry shape takes its legend colour, or
            // SemLeitura when it has no reading.
            Color cor = camada.Legenda is null ? CorCamada
                : camada.Leitura(forma) is float leitura ? camada.Legenda.GetColor(leitura) : SemLeitura;
            var contorno = new Paint(Contorno, 1, true);
            switch (camada.Tipo)
            {
                case TipoCamada.Poligonos:
                    // A plain polygon lets what lies under it show through.
                    screen.DrawPolygon(pixels, new Paint(camada.Legenda is null ? new Color(70, cor.Red, cor.Green, cor.Blue) : cor));
                    // The outline is drawn after the fill so it stays visible.
                    screen.DrawPolygon(pixels, contorno);
                    break;
                case TipoCamada.Linhas:
                    // Telemetry lines are twice as thick as plain ones: 4 pixels against 2.
                    screen.DrawPolyline(pixels, new Paint(cor, camada.Legenda is null ? 2 : 4, true));
                    break;
                default:
                    // The radius is Tamanho metres times pixels per metre, but never under 1.5
                    // pixels. For example, Tamanho 1 at a scale of 0.5 gives 0.5, which is raised
                    // to 1.5.
                    float raio = Math.Max(1.5f, camada.Tamanho * (float)View.Scale);
                    // A point shape uses only its first, and only, point.
                    screen.DrawCircle(pixels[0], raio, new Paint(cor));
                    screen.DrawCircle(pixels[0], raio, contorno);
                    break;
            }
        }

        /// <summary>The bar's image at the bottom left and, beside it, the distance it spans at the present zoom.</summary>
        private void DrawEscala(ISinglePrecisionScreen screen)
        {
            // Places the image MargemEscala pixels above the bottom edge.
            float top = screen.Height - MargemEscala - escala.Height;
            screen.DrawImage(escala, new Rectangle2D(MargemEscala, top, escala.Width, escala.Height));
            // The bar's pixel width divided by pixels per metre. For example, 100 pixels at a
            // scale of 0.08 is 1250 m, shown as "1.25 km"; at a scale of 2 it is 50 m, shown as
            // "50 m".
            double metros = escala.Width / View.Scale;
            string texto = metros >= 1000 ? $"{metros / 1000:0.##} km" : $"{metros:0.#} m";
            // The label sits 6 pixels right of the bar, level with the image's middle.
            screen.DrawText(texto, new Point2D(MargemEscala + escala.Width + 6, top + escala.Height / 2f),
                new Paint(Preto, 1, false, 12), TextAlign.Left);
        }

        /// <summary>The scale bar along the bottom, with ticks at both ends.</summary>
        private static void DrawBarra(ISinglePrecisionScreen screen, float width, float height, float thickness)
        {
            // The bar fills the bottom thickness pixels. It starts half a pixel in and is one
            // pixel narrower than the image, so its ends meet the two ticks drawn at 0.5 and width
            // - 0.5.
            ScaleBar.Draw(screen, new Rectangle2D(0.5f, height - thickness, width - 1, thickness - 0.5f));
            var traco = new Paint(Preto, 1, true);
            // The ticks run the image's full height at both ends of the bar.
            screen.DrawLine(new Point2D(0.5f, 0), new Point2D(0.5f, height), traco);
            screen.DrawLine(new Point2D(width - 0.5f, 0), new Point2D(width - 0.5f, height), traco);
        }
    }
}
