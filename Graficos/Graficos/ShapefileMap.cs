using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// Draws the points, polylines and polygons of shape maps, one layer of its own colour per map
    /// loaded, in metres. Each call redraws: its control leaves that to the component.
    /// </summary>
    public class ShapefileMap : DoublePrecisionComponent
    {
        private const double ZoomStep = 1.5;
        private const float PointRadius = 4;

        private static readonly Color[] LayerColors =
        [
            new(230, 60, 60), new(40, 140, 240), new(40, 190, 70), new(240, 170, 0), new(170, 70, 220), new(0, 190, 190)
        ];

        private readonly List<Layer> layers = new();

        public ShapefileMap(IDoublePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        /// <summary>Adds the map as a new layer over the earlier ones.</summary>
        public void LoadShapefile(ShapeMap shapeMap)
        {
            var layer = new Layer(LayerColors[layers.Count % LayerColors.Length]);
            foreach (Shape shape in shapeMap.Shapes)
            {
                switch (shape)
                {
                    case PointShape point:
                        layer.Points.Add(Geo.DegreesToMetres(point.Point));
                        break;
                    case PolyLineShape polyLine:
                        layer.Lines.AddRange(polyLine.PolyLines.Select(ToMetres));
                        break;
                    case PolygonShape polygon:
                        layer.Polygons.AddRange(polygon.Polygons.Select(ToMetres));
                        break;
                }
            }
            layers.Add(layer);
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
            var all = layers.SelectMany(layer => layer.Points.Concat(layer.Lines.Concat(layer.Polygons).SelectMany(line => line))).ToList();
            if (all.Count == 0)
                return;
            View.Fit(all.Min(point => point.X), all.Min(point => point.Y), all.Max(point => point.X), all.Max(point => point.Y));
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
            foreach (Layer layer in layers)
            {
                var stroke = new Paint(layer.Color, 2, true);
                var fill = new Paint(new Color(90, layer.Color.Red, layer.Color.Green, layer.Color.Blue));
                foreach (Point2D[] polygon in layer.Polygons)
                {
                    screen.DrawPolygon(polygon, fill);
                    screen.DrawPolygon(polygon, stroke);
                }
                foreach (Point2D[] line in layer.Lines)
                    screen.DrawPolyline(line, stroke);
                foreach (Point2D point in layer.Points)
                    screen.Pixels.DrawCircle(View.ToScreen(point), PointRadius, new Paint(layer.Color));
            }
        }

        private static Point2D[] ToMetres(PolyLine2D line) => line.Select(Geo.DegreesToMetres).ToArray();

        private sealed record Layer(Color Color)
        {
            public List<Point2D> Points { get; } = new();

            public List<Point2D[]> Lines { get; } = new();

            public List<Point2D[]> Polygons { get; } = new();
        }
    }
}
