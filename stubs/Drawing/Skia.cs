// Stand-in for the maker's Solribex.Drawing library: the SkiaSharp engine (screens, their factories, images, colours).
using SkiaSharp;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Geometry.Surface;
using Solribex.Drawing.Engine.SkiaSharp.Image;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Drawing.Engine.SkiaSharp.Geometry.Surface
{
    public static class ColorExtensions
    {
        public static Color ToVColor(this SKColor color) => new(color.Alpha, color.Red, color.Green, color.Blue);

        public static SKColor ToColor(this Color color) =>
            new((byte)color.Red, (byte)color.Green, (byte)color.Blue, (byte)color.Alpha);
    }
}

namespace Solribex.Drawing.Engine.SkiaSharp.Image
{
    public sealed class SkiaImage : ImageWrapper
    {
        public SkiaImage(SKImage image) => Image = image;

        public SKImage Image { get; }

        public override int Width => Image.Width;

        public override int Height => Image.Height;
    }
}

namespace Solribex.Drawing.Engine.SkiaSharp
{
    public class SkiaImageFactory : IImageFactory
    {
        public ImageWrapper CreateImage(int width, int height, Action<ISinglePrecisionScreen> paint)
        {
            using var surface = SKSurface.Create(new SKImageInfo(Math.Max(width, 1), Math.Max(height, 1)));
            surface.Canvas.Clear(SKColors.Transparent);
            paint(new SkiaSinglePrecisionScreen(surface.Canvas, width, height));
            return new SkiaImage(surface.Snapshot());
        }
    }
}

namespace Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision
{
    public class SkiaSinglePrecisionScreen : ISinglePrecisionScreen
    {
        private readonly SKCanvas canvas;

        public SkiaSinglePrecisionScreen(SKCanvas canvas, float width, float height)
        {
            this.canvas = canvas;
            Width = width;
            Height = height;
        }

        public float Width { get; }

        public float Height { get; }

        internal static SKPaint ToSkPaint(Paint paint) => new()
        {
            Color = paint.Color.ToColor(),
            IsAntialias = true,
            Style = paint.IsStroke ? SKPaintStyle.Stroke : SKPaintStyle.Fill,
            StrokeWidth = paint.StrokeWidth,
            StrokeCap = SKStrokeCap.Round,
            StrokeJoin = SKStrokeJoin.Round
        };

        private static SKPath ToPath(IEnumerable<Point2D> points, bool close)
        {
            var path = new SKPath();
            bool first = true;
            foreach (Point2D point in points)
            {
                if (first)
                    path.MoveTo(point.X, point.Y);
                else
                    path.LineTo(point.X, point.Y);
                first = false;
            }
            if (close)
                path.Close();
            return path;
        }

        public void DrawLine(Point2D from, Point2D to, Paint paint)
        {
            using SKPaint skPaint = ToSkPaint(paint);
            skPaint.Style = SKPaintStyle.Stroke;
            canvas.DrawLine(from.X, from.Y, to.X, to.Y, skPaint);
        }

        public void DrawPolyline(IEnumerable<Point2D> points, Paint paint)
        {
            using SKPaint skPaint = ToSkPaint(paint);
            skPaint.Style = SKPaintStyle.Stroke;
            using SKPath path = ToPath(points, false);
            canvas.DrawPath(path, skPaint);
        }

        public void DrawPolygon(IEnumerable<Point2D> points, Paint paint)
        {
            using SKPaint skPaint = ToSkPaint(paint);
            using SKPath path = ToPath(points, true);
            canvas.DrawPath(path, skPaint);
        }

        public void DrawCircle(Point2D center, float radius, Paint paint)
        {
            using SKPaint skPaint = ToSkPaint(paint);
            canvas.DrawCircle(center.X, center.Y, radius, skPaint);
        }

        public void DrawRectangle(Rectangle2D rectangle, Paint paint)
        {
            using SKPaint skPaint = ToSkPaint(paint);
            canvas.DrawRect(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height, skPaint);
        }

        public void DrawArc(Point2D center, float radius, float startAngle, float sweepAngle, Paint paint)
        {
            using SKPaint skPaint = ToSkPaint(paint);
            var oval = new SKRect(center.X - radius, center.Y - radius, center.X + radius, center.Y + radius);
            canvas.DrawArc(oval, startAngle, sweepAngle, !paint.IsStroke, skPaint);
        }

        public void DrawText(string text, Point2D position, Paint paint, TextAlign align = TextAlign.Center)
        {
            using SKPaint skPaint = ToSkPaint(paint);
            using var font = new SKFont(SKTypeface.Default, paint.TextSize);
            var skAlign = align switch { TextAlign.Left => SKTextAlign.Left, TextAlign.Right => SKTextAlign.Right, _ => SKTextAlign.Center };
            float baseline = position.Y - (font.Metrics.Ascent + font.Metrics.Descent) / 2;
            canvas.DrawText(text ?? string.Empty, position.X, baseline, skAlign, font, skPaint);
        }

        public float MeasureText(string text, Paint paint)
        {
            using var font = new SKFont(SKTypeface.Default, paint.TextSize);
            return font.MeasureText(text ?? string.Empty);
        }

        public void DrawImage(ImageWrapper image, Rectangle2D destination)
        {
            if (image is SkiaImage skiaImage)
                canvas.DrawImage(skiaImage.Image, new SKRect(destination.Left, destination.Top,
                    destination.Left + destination.Width, destination.Top + destination.Height));
        }

        public void Save() => canvas.Save();

        public void Translate(float dx, float dy) => canvas.Translate(dx, dy);

        public void Rotate(float degrees) => canvas.RotateDegrees(degrees);

        public void Restore() => canvas.Restore();
    }

    public class SkiaSinglePrecisionScreenFactory : ISinglePrecisionScreenFactory
    {
        public ISinglePrecisionScreen Create(object canvas, float width, float height) =>
            new SkiaSinglePrecisionScreen((SKCanvas)canvas, width, height);
    }
}

namespace Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision
{
    public class SkiaDoublePrecisionScreen : IDoublePrecisionScreen
    {
        public SkiaDoublePrecisionScreen(SKCanvas canvas, float width, float height, ScreenView view)
        {
            Pixels = new SkiaSinglePrecisionScreen(canvas, width, height);
            View = view;
        }

        public float Width => Pixels.Width;

        public float Height => Pixels.Height;

        public ScreenView View { get; }

        public ISinglePrecisionScreen Pixels { get; }

        public void DrawLine(WorldPoint from, WorldPoint to, Paint paint) => Pixels.DrawLine(View.ToScreen(from), View.ToScreen(to), paint);

        public void DrawPolyline(IEnumerable<WorldPoint> points, Paint paint) => Pixels.DrawPolyline(points.Select(View.ToScreen), paint);

        public void DrawPolygon(IEnumerable<WorldPoint> points, Paint paint) => Pixels.DrawPolygon(points.Select(View.ToScreen), paint);

        public void DrawCircle(WorldPoint center, double radius, Paint paint)
        {
            Point2D middle = View.ToScreen(center);
            Point2D edge = View.ToScreen(center.X + radius, center.Y);
            float pixels = MathF.Sqrt((edge.X - middle.X) * (edge.X - middle.X) + (edge.Y - middle.Y) * (edge.Y - middle.Y));
            Pixels.DrawCircle(middle, pixels, paint);
        }

        public void DrawText(string text, WorldPoint position, Paint paint) => Pixels.DrawText(text, View.ToScreen(position), paint);
    }

    public class SkiaDoublePrecisionScreenFactory : IDoublePrecisionScreenFactory
    {
        public IDoublePrecisionScreen Create(object canvas, float width, float height, ScreenView view) =>
            new SkiaDoublePrecisionScreen((SKCanvas)canvas, width, height, view);
    }
}
