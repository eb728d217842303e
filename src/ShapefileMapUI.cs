/*
 * Wraps a ShapefileMap in a transparent MAUI component and forwards loading, clearing, centering
 * and zoom requests to it unchanged. None of these calls invalidates the surface in this class.
 */
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Mathematics.Model.GeoMapping;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public class ShapefileMapUI : MauiComponent
    {
        /// <summary>
        /// Created once in the constructor with a SkiaSharp screen factory and handed to the base
        /// class as its component.
        /// </summary>
        private ShapefileMap shapefileMap;

        public ShapefileMapUI() : base(isTransparent:true)
        {
            shapefileMap = new ShapefileMap(new SkiaDoublePrecisionScreenFactory());
        }

        protected override Component BareComponent => shapefileMap;

        public void LoadShapefile(ShapeMap shapeMap)
        {
            shapefileMap.LoadShapefile(shapeMap);
        }

        public void Clear()
        {
            shapefileMap.Clear();
        }

        public void Centralize()
        {
            shapefileMap.Centralize();
        }
        public void ZoomIn()
        {
            shapefileMap.ZoomIn();
        }
        public void ZoomOut()
        {
            shapefileMap.ZoomOut();
        }
    }
}
