using SkiaSharp;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Apresentacao.Graficos.Relatorio.Strategies;
using static Solribex.Apresentacao.Graficos.Tests.Painter;

namespace Solribex.Apresentacao.Graficos.Tests;

public class MapaUITests
{
    internal static int Count(SKBitmap bitmap, int red, int green, int blue) =>
        bitmap.Pixels.Count(pixel => Near(pixel, red, green, blue, 2));

    [Fact]
    public void LoadTelemetriaColoursTheShapesByValueAndTheHistogramsCountThem()
    {
        var mapa = Sized(new MapaUI { BackgroundColor = Colors.White });
        mapa.LoadTelemetria();
        using (var bitmap = Paint(mapa))
        {
            Assert.True(Count(bitmap, 255, 255, 0) > 10);   // points reading 0 to 2
            Assert.True(Count(bitmap, 255, 128, 0) > 1000); // the polygon's 8, in the middle range
            Assert.True(Count(bitmap, 255, 0, 0) > 10);     // the edge's 19, past 15, takes the top colour
        }

        // Five ranges of 3 from 0 to 15, each from its bound up to the next.
        Assert.Equal(new[] { 4, 7, 4, 5, 0 }, mapa.GetDadosParaHistogramaAllTelemetriaPontoal().Select(faixa => faixa.Quantidade));
        // The edge reading 19 falls in no range.
        Assert.Equal(new[] { 0, 1, 3, 0, 0 }, mapa.GetDadosParaHistogramaTelemetriaIntermitente(0).Select(faixa => faixa.Quantidade));
        // Bigger points reload the sample in place of the old layers.
        mapa.ZoomInPoint();
        Assert.Equal(new[] { 0, 1, 3, 0, 0 }, mapa.GetDadosParaHistogramaAllTelemetriaIntermitente().Select(faixa => faixa.Quantidade));
    }

    [Fact]
    public void ALegendSetOnOneLayerRecoloursItByItsSensorAndClearRemovesIt()
    {
        var mapa = Sized(new MapaUI { BackgroundColor = Colors.White });
        mapa.LoadTelemetria();
        // The polygon's second reading, 10, lies in the fourth range: three quarters from black to white.
        mapa.SetLegendaToTelemetriasContinua(0, new LegendaAscendingCustomStrategy(Colors.Black, Colors.White, 0, 15), 1);
        using (var recoloured = Paint(mapa))
            Assert.True(Count(recoloured, 191, 191, 191) > 1000);
        Assert.Equal(new[] { 0, 0, 0, 1, 0 }, mapa.GetDadosParaHistogramaAllTelemetriaContinua().Select(faixa => faixa.Quantidade));

        mapa.ClearAllTelemetriasContinua();
        using var cleared = Paint(mapa);
        Assert.True(Count(cleared, 191, 191, 191) < 50); // outline edges only
        Assert.True(Count(cleared, 255, 255, 0) > 10);
    }
}
