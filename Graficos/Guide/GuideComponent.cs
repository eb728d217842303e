using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Algebra.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Guide
{
    /// <summary>
    /// Shape-map guide: each added map is a layer of its own colour (filled polygons, polylines,
    /// points), seen from above or tilted, in a view that zooms, pans and fits all layers.
    /// </summary>
    public class GuideComponent : SinglePrecisionComponent
    {
        private readonly ScreenView view = new();
        private readonly List<Layer> layers = new();
        private int selectedLayer = -1;
        private float perspectiveAngle = 60;
        private bool perspective;

        /// <summary>
        /// The image factory is taken for the control's signature: the guide draws only its layers, and
        /// each repaint it asks for follows a change that a cached image of them would not survive.
        /// </summary>
        public GuideComponent(ISinglePrecisionScreenFactory screenFactory, IImageFactory imageFactory)
            : base(screenFactory)
        {
        }

        /// <summary>The control's size in pixels, which Centralize fills.</summary>
        public float ScreenWidth { get; set; }

        public float ScreenHeight { get; set; }

        public void AddShapeMap(GeometryData geometryData) => InsertShapeMap(layers.Count, geometryData);

        /// <summary>Puts the map's layer at <paramref name="index"/>, in the colour that follows the last one's.</summary>
        public void InsertShapeMap(int index, GeometryData geometryData)
        {
            layers.Insert(index, new Layer(geometryData, GeometryData.LayerColors[layers.Count % GeometryData.LayerColors.Length]));
            InvalidateDraw();
        }

        public void RemoveShapeMap(int index)
        {
            layers.RemoveAt(index);
            InvalidateDraw();
        }

        public void ClearShapeMaps()
        {
            layers.Clear();
            InvalidateDraw();
        }

        public void Zoom(float scale)
        {
            view.Zoom(scale);
            InvalidateDraw();
        }

        /// <summary>Pans the drawing by <paramref name="direction"/> pixels, as a drag does.</summary>
        public void Move(Vector2D direction)
        {
            Point2D center = view.ToWorld(view.Width / 2 - direction.X, view.Height / 2 - direction.Y);
            view.CenterX = center.X;
            view.CenterY = center.Y;
            InvalidateDraw();
        }

        /// <summary>
        /// Fits all layers in the control's size. A control that keeps its aspect ratio paints the guide
        /// in its centred square, whose centre is the control's, so the fit holds there too.
        /// </summary>
        public void Centralize()
        {
            List<Point2D> points = layers.SelectMany(layer => layer.Data.AllPoints()).ToList();
            if (points.Count == 0)
                return;
            view.Resize(ScreenWidth, ScreenHeight);
            view.Fit(points);
            InvalidateDraw();
        }

        /// <summary>The tilt in degrees of the perspective view (0 looks straight down).</summary>
        public void PerpectiveAngle(float angle)
        {
            perspectiveAngle = angle;
            if (perspective)
            {
                view.Tilt = angle;
                InvalidateDraw();
            }
        }

        /// <summary>Switches between the top view and the view tilted at the perspective angle.</summary>
        public void PerspectiveMode()
        {
            perspective = !perspective;
            view.Tilt = perspective ? perspectiveAngle : 0;
            InvalidateDraw();
        }

        public void SelectLayer(int index) => selectedLayer = index;

        public Color? GetLayerColor(int index) => index >= 0 && index < layers.Count ? layers[index].Color : null;

        public void ChageColorSelectedLayer(Color color)
        {
            if (selectedLayer < 0 || selectedLayer >= layers.Count)
                return;
            layers[selectedLayer].Color = color;
            InvalidateDraw();
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            view.Resize(screen.Width, screen.Height);
            foreach (Layer layer in layers)
                layer.Data.Draw(screen, view, layer.Color);
        }

        private sealed class Layer
        {
            public Layer(GeometryData data, Color color)
            {
                Data = data;
                Color = color;
            }

            public GeometryData Data { get; }

            public Color Color { get; set; }
        }
    }
}
