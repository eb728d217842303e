/*
 * Exposes a drawable map with a grid, a vehicle and a set of colored points as an opaque MAUI
 * component on a black background. Each public operation forwards to the wrapped Map. All
 * operations except the point calls then call InvalidateSurface so the change is repainted. Colors
 * cross the boundary as SKColor and are converted with ToVColor going in and ToColor coming out.
 */
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using SkiaSharp;
using Solribex.Drawing.Presentation.Maui;
using Solribex.Drawing.Engine.SkiaSharp.Image;
using Solribex.Drawing.Engine.SkiaSharp.Geometry.Surface;
using Solribex.Drawing.Presentation;

namespace Solribex.Apresentacao.Graficos.Maui
{
    public class MapUI : MauiComponent
    {
        private readonly Map map;
        public MapUI() : base(isTransparent: false)
        {
            map = new Map(new SkiaDoublePrecisionScreenFactory(), new SkiaImageFactory(), 5d, 40);
            BackgroundColor = Colors.Black;
        }

        /// <summary>
        /// Builds a new Point from the vehicle's current X and Y on each read.
        /// </summary>
        public Point VehiclePosition => new Point(map.Vehicle.Position.X, map.Vehicle.Position.Y);

        public SKColor GridColor
        {
            get => map.Grid.GridColor.ToColor();
            set
            {
                // Because the color is compared first, an unchanged color causes neither a redraw
                // nor a property notification.
                if (GridColor == value) return;
                map.Grid.GridColor = value.ToVColor();
                InvalidateSurface();
                OnPropertyChanged(nameof(GridColor));
            }
        }

        protected override Component BareComponent => map;

        public void ZoomIn()
        {
            map.Points.ZoomIn();
            InvalidateSurface();
        }

        public void ZoomOut()
        {
            map.Points.ZoomOut();
            InvalidateSurface();
        }

        public void ResetZoom()
        {
            map.Points.ResetZoom();
            InvalidateSurface();
        }

        public void SwitchToTopView()
        {
            map.SwitchToTopView();
            InvalidateSurface();
        }

        public void SwitchToPerspectiveView()
        {
            map.SwitchToPerspectiveView();
            InvalidateSurface();
        }

        public void CenterView()
        {
            map.CenterView();
            InvalidateSurface();
        }

        public void SetVehiclePosition(double x, double y, double? angle)
        {
            map.Vehicle.SetPosition(new Point2D(x, y));
            // A null angle moves the vehicle without calling RotateVehicle. Position is always set
            // before any rotation, and one redraw covers both.
            if (angle.HasValue)
            {
                map.RotateVehicle(angle.Value);
            }
            InvalidateSurface();
        }

        public void ConfigureImplement(double width, int sectionsAmount, SKColor color)
        {
            map.Vehicle.ConfigureImplement(width, sectionsAmount, color.ToVColor());
            InvalidateSurface();
        }

        /// <summary>
        /// Neither ClearPoints nor AddPoint calls InvalidateSurface, so point changes show only
        /// when the surface is next redrawn.
        /// </summary>
        public void ClearPoints() => map.Points.ClearPoints();

        public void AddPoint(Point point, SKColor color, double diameter)
        {
            map.Points.AddPoint(new Point2D(point.X, point.Y), color.ToVColor(), diameter);
        }
    }
}
