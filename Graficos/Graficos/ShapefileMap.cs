using Solribex.Apresentacao.Graficos.Guide;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.GeoMapping;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// Draws the points, polylines and polygons of shape maps, one layer of its own colour per map
    /// loaded, in metres. Each call redraws: its control leaves that to the component.
    /// </summary>
    public class ShapefileMap : DoublePrecisionComponent
    {
        private const double ZoomStep = 1.5;

        private readonly List<(GeometryData Data, Color Color)> layers = new();

        public ShapefileMap(IDoublePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        /// <summary>Adds the map as a new layer over the earlier ones.</summary>
        public void LoadShapefile(ShapeMap shapeMap)
        {
            layers.Add((DataConverter.ShapeMapToGeometryData(shapeMap),
                GeometryData.LayerColors[layers.Count % GeometryData.LayerColors.Length]));
            InvalidateDraw();
        }

        public void Clear()
        {
            layers.Clear();
            InvalidateDraw();
        }

        /// <summary>Fits everything loaded into the view.</summary>
        public void Centralize()
        {
            var all = layers.SelectMany(layer => layer.Data.AllPoints()).ToList();
            if (all.Count == 0)
                return;
            View.Fit(all);
            InvalidateDraw();
        }

        /// <summary>Scales up around the view's centre.</summary>
        public void ZoomIn()
        {
            View.Zoom(ZoomStep);
            InvalidateDraw();
        }

        public void ZoomOut()
        {
            View.Zoom(1 / ZoomStep);
            InvalidateDraw();
        }

        protected override void Draw(IDoublePrecisionScreen screen)
        {
            foreach ((GeometryData data, Color color) in layers)
                data.Draw(screen.Pixels, View, color);
        }
    }
}
