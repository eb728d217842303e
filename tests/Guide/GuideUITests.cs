/*
 * Tests the layered GuideUI, which draws each ShapeMap in ShapeMaps as a layer of its own colour
 * over white. Guide builds the control, fills the collection and fits the view with Centralize.
 * The tests then sample pixels, counting any channel below 230 as drawn. They check layer colours,
 * recolouring of the selected layer, removal, and how Zoom, Move and PerpectiveMode shift the
 * drawing.
 */
using System.Collections.ObjectModel;
using SkiaSharp;
using Solribex.Apresentacao.Graficos.Maui.Guide;
using Solribex.Mathematics.Model.Algebra.SinglePrecision;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using static Solribex.Apresentacao.Graficos.Tests.Painter;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Apresentacao.Graficos.Tests.Guide;

public class GuideUITests
{
    // 0.01° square of longitude (X) and latitude (Y).
    private static ShapeMap Square() => new(new PolygonShape(new Polygon2D(
        new(-47.02, -22.01), new(-47.01, -22.01), new(-47.01, -22.00), new(-47.02, -22.00))));

    private static GuideUI Guide(params ShapeMap[] maps)
    {
        var guide = Sized(new GuideUI { BackgroundColor = Colors.White });
        // The collection is assigned before maps are added, so each layer comes from an Add on the
        // ObservableCollection, not from initial contents.
        guide.ShapeMaps = new ObservableCollection<ShapeMap>();
        foreach (ShapeMap map in maps)
            guide.ShapeMaps.Add(map);
        // Centralize fits all layers at once. Later removals don't call it again, so the view
        // stays where this fit put it.
        guide.Centralize();
        return guide;
    }

    private static bool Shaded(SKColor pixel) => pixel.Red < 230 || pixel.Green < 230 || pixel.Blue < 230;

    [Fact]
    public void EachAddedShapeMapIsALayerOfItsOwnColourAndTheSelectedOneIsRecoloured()
    {
        // The fit spans 0.015° over 180 px: the square covers x 10..130, the line lies at x 190.
        var guide = Guide(Square(), new ShapeMap(new PolyLineShape(new PolyLine2D(new(-47.005, -22.01), new(-47.005, -22.00)))));
        // Two maps give layers 0 and 1, so index 2 has no layer and its colour must be null.
        Assert.NotEqual(guide.GetLayerColor(0), guide.GetLayerColor(1));
        Assert.Null(guide.GetLayerColor(2));
        using (var before = Paint(guide))
        {
            SKColor line = before.GetPixel(190, 100), square = before.GetPixel(40, 100);
            Assert.True(Near(line, guide.GetLayerColor(1).Value.Red, guide.GetLayerColor(1).Value.Green, guide.GetLayerColor(1).Value.Blue, 40));
            Assert.True(Shaded(square) && !Near(square, line.Red, line.Green, line.Blue, 40));
            Assert.False(Shaded(before.GetPixel(160, 100)));
        }

        guide.SelectLayer(0);
        // The layer colour must become exactly (255,0,0). The painted square need only be a red
        // tint: red above 230, with green and blue equal and below 200.
        guide.ChageColorSelectedLayer(Colors.Red);
        Assert.Equal(new Color(255, 0, 0), guide.GetLayerColor(0));
        using var after = Paint(guide);
        SKColor recoloured = after.GetPixel(40, 100);
        Assert.True(recoloured.Red > 230 && recoloured.Green < 200 && recoloured.Green == recoloured.Blue);
    }

    [Fact]
    public void RemovedOrClearedShapeMapsLeaveTheGuide()
    {
        var guide = Guide(Square(), new ShapeMap(new PolyLineShape(new PolyLine2D(new(-47.005, -22.01), new(-47.005, -22.00)))));
        // Removing map 0 shifts the line to layer 0. With the view unchanged, column 40 turns
        // white and the line at 190 still shows.
        guide.ShapeMaps.RemoveAt(0);
        Assert.NotNull(guide.GetLayerColor(0));
        Assert.Null(guide.GetLayerColor(1));
        using (var line = Paint(guide))
            Assert.True(!Shaded(line.GetPixel(40, 100)) && Shaded(line.GetPixel(190, 100)));

        guide.ShapeMaps.Clear();
        Assert.Null(guide.GetLayerColor(0));
    }

    [Fact]
    public void ZoomMoveAndPerspectiveChangeWhereTheLayersAreDrawn()
    {
        // Fitted, the square covers 10..190 on both axes.
        var guide = Guide(Square());
        using (var fitted = Paint(guide))
            Assert.True(Shaded(fitted.GetPixel(30, 100)));

        // Zoom 0.5 halves the 180-pixel square about the centre 100, giving 100 ± 45, or 55..145.
        // Moving by 60 then gives 115..205.
        guide.Zoom(0.5f); // 55..145
        using (var zoomed = Paint(guide))
            Assert.True(!Shaded(zoomed.GetPixel(30, 100)) && Shaded(zoomed.GetPixel(60, 100)));

        guide.Move(new Vector2D(60, 0)); // x 115..205
        using (var moved = Paint(guide))
            Assert.True(!Shaded(moved.GetPixel(60, 100)) && Shaded(moved.GetPixel(180, 100)) && Shaded(moved.GetPixel(160, 62)));

        // Tilted at 60°, the far (top) edge comes down to about y 81.
        guide.PerpectiveMode();
        using (var tilted = Paint(guide))
            Assert.True(!Shaded(tilted.GetPixel(160, 62)) && Shaded(tilted.GetPixel(160, 100)));

        // A second PerpectiveMode call returns to the top view, so row 62 is covered again.
        guide.PerpectiveMode();
        using var top = Paint(guide);
        Assert.True(Shaded(top.GetPixel(160, 62)));
    }
}
