// Stand-in for the maker's Solribex.Drawing library: the screens that components draw on, their view and images.
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Drawing.Application
{
    /// <summary>A platform image, made by an <see cref="IImageFactory"/>.</summary>
    public abstract class ImageWrapper
    {
        public abstract int Width { get; }

        public abstract int Height { get; }
    }

    public interface IImageFactory
    {
        /// <summary>Makes an image of the given size in pixels from what <paramref name="paint"/> draws on it.</summary>
        ImageWrapper CreateImage(int width, int height, Action<ISinglePrecisionScreen> paint);
    }
}

namespace Solribex.Drawing.Application.Screens.SinglePrecision
{
    public enum TextAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>A surface in pixels, x to the right and y down. Angles in degrees, clockwise.</summary>
    public interface ISinglePrecisionScreen
    {
        float Width { get; }

        float Height { get; }

        void DrawLine(Point2D from, Point2D to, Paint paint);

        void DrawPolyline(IEnumerable<Point2D> points, Paint paint);

        void DrawPolygon(IEnumerable<Point2D> points, Paint paint);

        void DrawCircle(Point2D center, float radius, Paint paint);

        void DrawRectangle(Rectangle2D rectangle, Paint paint);

        /// <summary>An arc from <paramref name="startAngle"/> (0 at three o'clock) over <paramref name="sweepAngle"/>; a filled paint draws the wedge.</summary>
        void DrawArc(Point2D center, float radius, float startAngle, float sweepAngle, Paint paint);

        /// <summary>Writes <paramref name="text"/> at TextSize, vertically centred on <paramref name="position"/>.</summary>
        void DrawText(string text, Point2D position, Paint paint, TextAlign align = TextAlign.Center);

        float MeasureText(string text, Paint paint);

        void DrawImage(ImageWrapper image, Rectangle2D destination);

        void Save();

        void Translate(float dx, float dy);

        void Rotate(float degrees);

        void Restore();
    }

    public interface ISinglePrecisionScreenFactory
    {
        ISinglePrecisionScreen Create(object canvas, float width, float height);
    }
}

namespace Solribex.Drawing.Application.Screens.DoublePrecision
{
    /// <summary>
    /// What part of the world a screen shows: the world point at its centre, the pixels per world unit,
    /// the world bearing shown at the top (degrees clockwise from north) and the tilt of the camera
    /// (0 looks straight down). World y points north.
    /// </summary>
    public sealed class ScreenView
    {
        private (double MinX, double MinY, double MaxX, double MaxY, double Scale)? pendingFit;
        private double scale = 1;

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        /// <summary>Pixels per world unit.</summary>
        public double Scale
        {
            get => scale;
            set
            {
                scale = value;
                pendingFit = null;
            }
        }

        public double Rotation { get; set; }

        public double Tilt { get; set; }

        public float Width { get; private set; } = 1;

        public float Height { get; private set; } = 1;

        /// <summary>
        /// Sets the viewport size in pixels. A fit asked for before the size was known takes its scale
        /// now, times any zoom since.
        /// </summary>
        public void Resize(float width, float height)
        {
            Width = Math.Max(width, 1);
            Height = Math.Max(height, 1);
            if (pendingFit is { } fit)
            {
                pendingFit = null;
                scale = FitScale(fit.MinX, fit.MinY, fit.MaxX, fit.MaxY) * scale / fit.Scale;
            }
        }

        public void Zoom(double factor) => scale *= factor;

        /// <summary>Centres the box and scales it to fill nine tenths of the viewport (at the next Resize if none came yet).</summary>
        public void Fit(double minX, double minY, double maxX, double maxY)
        {
            CenterX = (minX + maxX) / 2;
            CenterY = (minY + maxY) / 2;
            if (maxX - minX <= 0 && maxY - minY <= 0)
                return;
            Scale = FitScale(minX, minY, maxX, maxY);
            if (Width <= 1 && Height <= 1)
                pendingFit = (minX, minY, maxX, maxY, scale);
        }

        /// <summary>Fits the box around <paramref name="points"/>, grown by <paramref name="margin"/> on each side.</summary>
        public void Fit(IReadOnlyCollection<WorldPoint> points, double margin = 0) =>
            Fit(points.Min(point => point.X) - margin, points.Min(point => point.Y) - margin,
                points.Max(point => point.X) + margin, points.Max(point => point.Y) + margin);

        private double FitScale(double minX, double minY, double maxX, double maxY)
        {
            double width = maxX - minX, height = maxY - minY;
            return 0.9 * Math.Min(width > 0 ? Width / width : double.MaxValue, height > 0 ? Height / height : double.MaxValue);
        }

        private double Focal => Math.Max(Width, Height);

        public Point2D ToScreen(double x, double y)
        {
            double angle = Rotation * Math.PI / 180, tilt = Tilt * Math.PI / 180;
            double dx = x - CenterX, dy = y - CenterY;
            double u = (dx * Math.Cos(angle) - dy * Math.Sin(angle)) * Scale;
            double v = (dx * Math.Sin(angle) + dy * Math.Cos(angle)) * Scale;
            double depth = Math.Max(Focal + v * Math.Sin(tilt), Focal * 0.05);
            double k = Focal / depth;
            return new Point2D((float)(Width / 2 + u * k), (float)(Height / 2 - v * Math.Cos(tilt) * k));
        }

        public Point2D ToScreen(WorldPoint point) => ToScreen(point.X, point.Y);

        /// <summary>
        /// At <paramref name="point"/>, for something facing the world bearing <paramref name="heading"/>
        /// (degrees clockwise from north): the pixels per world unit across it, and the on-screen angle
        /// it faces, in degrees clockwise from up.
        /// </summary>
        public (float Scale, float Heading) Local(WorldPoint point, double heading)
        {
            double radians = heading * Math.PI / 180, sin = Math.Sin(radians), cos = Math.Cos(radians);
            Point2D at = ToScreen(point);
            Point2D ahead = ToScreen(point.X + sin, point.Y + cos);
            Point2D side = ToScreen(point.X + cos, point.Y - sin);
            return (MathF.Sqrt((side.X - at.X) * (side.X - at.X) + (side.Y - at.Y) * (side.Y - at.Y)),
                MathF.Atan2(ahead.X - at.X, at.Y - ahead.Y) * 180 / MathF.PI);
        }

        public WorldPoint ToWorld(float px, float py)
        {
            double angle = Rotation * Math.PI / 180, tilt = Tilt * Math.PI / 180;
            double bigU = px - Width / 2, bigV = Height / 2 - py;
            double v = bigV * Focal / (Focal * Math.Cos(tilt) - bigV * Math.Sin(tilt));
            double u = bigU * (Focal + v * Math.Sin(tilt)) / Focal;
            u /= Scale;
            v /= Scale;
            return new WorldPoint(CenterX + u * Math.Cos(angle) + v * Math.Sin(angle), CenterY - u * Math.Sin(angle) + v * Math.Cos(angle));
        }
    }

    /// <summary>A surface in world units, mapped to pixels through its <see cref="View"/>.</summary>
    public interface IDoublePrecisionScreen
    {
        float Width { get; }

        float Height { get; }

        ScreenView View { get; }

        /// <summary>The same surface in pixels, for what is drawn at a fixed pixel size.</summary>
        ISinglePrecisionScreen Pixels { get; }

        void DrawLine(WorldPoint from, WorldPoint to, Paint paint);

        void DrawPolyline(IEnumerable<WorldPoint> points, Paint paint);

        void DrawPolygon(IEnumerable<WorldPoint> points, Paint paint);

        /// <summary>A circle whose radius is in world units.</summary>
        void DrawCircle(WorldPoint center, double radius, Paint paint);

        void DrawText(string text, WorldPoint position, Paint paint);
    }

    public interface IDoublePrecisionScreenFactory
    {
        IDoublePrecisionScreen Create(object canvas, float width, float height, ScreenView view);
    }
}
