// Stand-in for the maker's Solribex.Drawing library: the MAUI host view and MAUI colour conversions.
using SkiaSharp;
using Solribex.Drawing.Presentation;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Drawing.Presentation.Maui
{
    public static class MauiColorExtensions
    {
        public static Microsoft.Maui.Graphics.Color ToXFColor(this Color color) =>
            Microsoft.Maui.Graphics.Color.FromRgba(color.Red, color.Green, color.Blue, color.Alpha);

        /// <summary>A null MAUI colour gives a transparent colour.</summary>
        public static Color ToVColor(this Microsoft.Maui.Graphics.Color color) => color is null
            ? default
            : new Color((int)Math.Round(color.Alpha * 255), (int)Math.Round(color.Red * 255),
                (int)Math.Round(color.Green * 255), (int)Math.Round(color.Blue * 255));
    }

    /// <summary>
    /// A MAUI view that shows a <see cref="Component"/>. On a device a platform handler calls
    /// <see cref="PaintSurface"/> and <see cref="Touch"/>; here the host program does.
    /// </summary>
    public abstract class MauiComponent : Microsoft.Maui.Controls.View
    {
        private readonly bool isTransparent;
        private readonly bool isScrollView;
        private Component subscribed;
        private float offsetX, offsetY;

        protected MauiComponent(bool useOpenGl = false, bool isTransparent = false, bool isScrollView = false)
        {
            UseOpenGl = useOpenGl;
            this.isTransparent = isTransparent;
            this.isScrollView = isScrollView;
        }

        /// <summary>The component that this view paints and hands taps to.</summary>
        protected abstract Component BareComponent { get; }

        /// <summary>Whether a GPU surface was asked for; the raster host here ignores it.</summary>
        public bool UseOpenGl { get; }

        /// <summary>Draws the component in a centred square.</summary>
        public bool KeepAspectRatio { get; set; }

        /// <summary>Raised when the view asks the platform for a repaint.</summary>
        public event EventHandler SurfaceInvalidated;

        public void InvalidateSurface() => SurfaceInvalidated?.Invoke(this, EventArgs.Empty);

        /// <summary>Paints the view on <paramref name="canvas"/> (an SKCanvas) of the given size in pixels.</summary>
        public void PaintSurface(object canvas, int width, int height)
        {
            var skCanvas = (SKCanvas)canvas;
            Subscribe();
            if (!isTransparent)
                skCanvas.Clear(BackgroundColor is { } background
                    ? new SKColor((byte)(background.Red * 255), (byte)(background.Green * 255), (byte)(background.Blue * 255), (byte)(background.Alpha * 255))
                    : SKColors.Transparent);
            float drawWidth = width, drawHeight = height;
            offsetX = offsetY = 0;
            if (KeepAspectRatio)
            {
                drawWidth = drawHeight = Math.Min(width, height);
                offsetX = (width - drawWidth) / 2;
                offsetY = (height - drawHeight) / 2;
            }
            if (BareComponent is null)
                return;
            skCanvas.Save();
            skCanvas.Translate(offsetX, offsetY);
            BareComponent.Draw(skCanvas, drawWidth, drawHeight);
            skCanvas.Restore();
        }

        /// <summary>A tap in pixels of the painted surface; a view inside a scroll view leaves taps to the scroll.</summary>
        public void Touch(float x, float y)
        {
            if (!isScrollView)
                BareComponent?.Touch(x - offsetX, y - offsetY);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(BareComponent))
                Subscribe();
        }

        private void Subscribe()
        {
            Component current = BareComponent;
            if (ReferenceEquals(subscribed, current))
                return;
            if (subscribed is not null)
                subscribed.DrawInvalidated -= OnDrawInvalidated;
            subscribed = current;
            if (subscribed is not null)
                subscribed.DrawInvalidated += OnDrawInvalidated;
        }

        private void OnDrawInvalidated(object sender, EventArgs e) => InvalidateSurface();
    }
}
