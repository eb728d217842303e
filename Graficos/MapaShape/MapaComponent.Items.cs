/*
 * Holds the overlay items of MapaComponent: images, icons, a flag, points A and B with the line
 * through them, a turn arrow, and an editable layer of shapes drawn by tapping. Setters store
 * state and call InvalidateDrawMapa(false). The draw helpers convert world metres to pixels
 * through view. Editing needs an order of calls. Layer mode creates the layer, shape mode starts a
 * shape, and points mode lets Touch add vertices. Leaving shape mode with SaveChanges commits the
 * shape. A k-d tree over the vertices is built lazily and reset to null whenever the shapes
 * change.
 */
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Apresentacao.Graficos.MapaShape
{
    public partial class MapaComponent
    {
        /// <summary>
        /// Flag image size and icon image side, in pixels, and the number of segments the A–B line
        /// is split into.
        /// </summary>
        private const int FlagWidth = 30, FlagHeight = 40, IconSize = 28, LineSamples = 32;

        /// <summary>
        /// Colours for committed shapes, the shape being edited, the A–B line, and the A and B
        /// marks.
        /// </summary>
        private static readonly Color Geometry = new(30, 90, 200);
        private static readonly Color Edited = new(200, 0, 160);
        private static readonly Color LineAB = new(60, 60, 60);
        private static readonly Color ColorA = new(0, 150, 0);
        private static readonly Color ColorB = new(200, 0, 0);

        /// <summary>
        /// A list keeps images addressable by index for SetSpecificImagePosition.
        /// </summary>
        private readonly List<MapImage> images = new();
        /// <summary>
        /// IconInformation defines no equality of its own, so only the same instance replaces or
        /// removes an entry.
        /// </summary>
        private readonly Dictionary<IconInformation, ImageWrapper> icons = new();
        private Position2D pontoA, pontoB;
        private Manobra manobra;
        private ImageWrapper bandeira;
        /// <summary>
        /// Null means no editable layer exists, which is what LayerEditableCreated reports.
        /// </summary>
        private List<List<WorldPoint>> editableLayer;
        private List<WorldPoint> editedShape;
        private bool editPontosMode;
        /// <summary>
        /// Each entry pairs a vertex with its shape, so a vertex search yields shapes. It is null
        /// until first needed.
        /// </summary>
        private KdTree<(List<WorldPoint> Shape, WorldPoint Vertex)> kdTree;
        /// <summary>
        /// Defaults for the vertex search distance and the cap on shapes drawn.
        /// </summary>
        private double distanceMaxima = 1000;
        private int quantidadeMaxima = 500;

        private sealed record MapImage(Position2D Position, ImageWrapper Image, Rectangle2D Rectangle);

        /// <summary>A turn arrow at a world <paramref name="Position"/>, or when that is null at the screen <paramref name="Pixel"/>.</summary>
        private sealed record Manobra(Metre Size, Paint Paint, Position2D Position, Point2D Pixel, ArcDegree Angle, bool Direita);

        /// <summary>Images kept under a name, such as the flag ("Bandeira").</summary>
        public Dictionary<string, int> ImageIndexDictionary { get; } = new();

        public bool LayerEditableCreated => editableLayer is not null;

        /// <summary>Whether leaving a shape or the layer keeps what was edited or drops it.</summary>
        public bool SaveChanges { get; set; }

        public void AddPontoA(Position2D position)
        {
            pontoA = position;
            InvalidateDrawMapa(false);
        }

        public void AddPontoB(Position2D position)
        {
            pontoB = position;
            InvalidateDrawMapa(false);
        }

        /// <summary>
        /// A world-positioned arrow: Pixel stays default, since Draw uses the projected position
        /// instead.
        /// </summary>
        public void SetManobra(Metre size, Paint paint, Position2D point, ArcDegree angle, bool direita) =>
            SetManobra(new Manobra(size, paint, point, default, angle, direita));

        /// <summary>A left turn arrow at a pixel <paramref name="point"/>, its angle from the top of the screen.</summary>
        public void SetManobraEsquerda(Metre size, Paint paint, Point2D point, ArcDegree angle) =>
            SetManobra(new Manobra(size, paint, null, point, angle, false));

        public void SetManobraDireita(Metre size, Paint paint, Point2D point, ArcDegree angle) =>
            SetManobra(new Manobra(size, paint, null, point, angle, true));

        /// <summary>
        /// Only one arrow is held, so each call replaces the previous one.
        /// </summary>
        private void SetManobra(Manobra value)
        {
            manobra = value;
            InvalidateDrawMapa(false);
        }

        /// <summary>Drops the geometries, the shape being edited and the turn arrow.</summary>
        public void ClearAllPrimitives()
        {
            // The layer object is emptied, not dropped, so LayerEditableCreated stays true. The
            // tree is reset because its entries refer to the cleared shapes.
            editableLayer?.Clear();
            editedShape = null;
            kdTree = null;
            manobra = null;
            InvalidateDrawMapa(false);
        }

        public void AddImage(Position2D position, ImageWrapper image, Rectangle2D rectangle)
        {
            images.Add(new MapImage(position, image, rectangle));
            InvalidateDrawMapa(false);
        }

        public void SetSpecificImagePosition(Position2D position, int index)
        {
            // The record is copied with a new position. An index out of range throws from the list
            // indexer.
            images[index] = images[index] with { Position = position };
            InvalidateDrawMapa(false);
        }

        public void ClearAllImages()
        {
            images.Clear();
            // The named entries are cleared together with the images.
            ImageIndexDictionary.Clear();
            InvalidateDrawMapa(false);
        }

        /// <summary>Adds a flag image whose pole stands on <paramref name="position"/>.</summary>
        public void AddBandeira(Position2D position)
        {
            // The flag image is built once and shared by every later call.
            bandeira ??= imageFactory.CreateImage(FlagWidth, FlagHeight, screen =>
            {
                screen.DrawPolygon(new[] { new Point2D(4, 2), new Point2D(FlagWidth - 1, 11), new Point2D(4, 20) }, new Paint(ColorB));
                // The pole is drawn 3 px wide at x 3, from the top down to the bottom edge.
                screen.DrawLine(new Point2D(3, 1), new Point2D(3, FlagHeight), new Paint(Outline, 3, true));
            });
            // The offset of -3 and -FlagHeight lines the pole's foot, at x 3 and the image's
            // bottom, up with the position.
            AddImage(position, bandeira, new Rectangle2D(-3, -FlagHeight, FlagWidth, FlagHeight));
        }

        public void CreateIcon(IconInformation icon)
        {
            // Creating again for the same instance replaces its image.
            icons[icon] = imageFactory.CreateImage(IconSize, IconSize, screen =>
            {
                var centre = new Point2D(IconSize / 2f, IconSize / 2f);
                // With IconSize 28, the disc's radius is 28/2 − 2 = 12, leaving room for the 2 px
                // outline. The text size is 28 × 0.45 = 12.6.
                screen.DrawCircle(centre, IconSize / 2f - 2, new Paint(icon.Color));
                screen.DrawCircle(centre, IconSize / 2f - 2, new Paint(Outline, 2, true));
                screen.DrawText(icon.Text, centre, new Paint(new Color(255, 255, 255), 1, false, IconSize * 0.45f));
            });
            InvalidateDrawMapa(false);
        }

        public void RemoveIcon(IconInformation icon)
        {
            icons.Remove(icon);
            InvalidateDrawMapa(false);
        }

        public void ClearIcons()
        {
            icons.Clear();
            InvalidateDrawMapa(false);
        }

        /// <summary>Creates the editable layer; leaving the mode without <see cref="SaveChanges"/> drops it.</summary>
        public void SetEditLayerMode(bool edit)
        {
            // Turning the mode on keeps an existing layer. Turning it off with SaveChanges keeps
            // the layer and leaves the edited shape as it is.
            if (edit)
                editableLayer ??= new();
            else if (!SaveChanges)
            {
                editableLayer = null;
                editedShape = null;
                kdTree = null;
            }
            InvalidateDrawMapa(false);
        }

        /// <summary>Starts a shape in the editable layer; leaving the mode with <see cref="SaveChanges"/> keeps it.</summary>
        public void SetEditShapeMode(bool edit)
        {
            if (edit)
            {
                // A shape starts only inside an existing layer. Otherwise editedShape stays null
                // and Touch ignores taps.
                if (editableLayer is not null)
                    editedShape ??= new();
            }
            else
            {
                // Only shapes with two or more vertices are committed; a single-vertex shape is
                // discarded. The tree is reset so the new vertices become searchable.
                if (SaveChanges && editedShape?.Count > 1)
                {
                    editableLayer.Add(editedShape);
                    kdTree = null;
                }
                editedShape = null;
            }
            InvalidateDrawMapa(false);
        }

        /// <summary>While on, each tap adds a vertex to the shape being edited.</summary>
        public void SetEditPontosMode(bool edit) => editPontosMode = edit;

        public override void Touch(float x, float y)
        {
            // A tap adds a vertex only while points mode is on and a shape has been started.
            if (!editPontosMode || editedShape is null)
                return;
            // The tap's pixel is converted to world metres, the unit the shapes are stored in.
            editedShape.Add(view.ToWorld(x, y));
            InvalidateDrawMapa(false);
        }

        public void SetDistanceMaximaKdTree(double distance)
        {
            distanceMaxima = distance;
            InvalidateDrawMapa(false);
        }

        public void SetQuantidadeMaximaGeometriasKdTree(int quantidade)
        {
            quantidadeMaxima = quantidade;
            InvalidateDrawMapa(false);
        }

        /// <summary>
        /// Pixel-only arrows and unset A or B give null, which the final filter removes.
        /// </summary>
        private IEnumerable<Position2D> Positions() => LayerVehicles.Vehicles.Select(vehicle => vehicle.Position)
            .Concat(images.Select(image => image.Position)).Concat(icons.Keys.Select(icon => icon.Position))
            .Append(pontoA).Append(pontoB).Append(manobra?.Position).Where(position => position is not null);

        /// <summary>The geometries nearest the selected vehicle within the distance, at most the count; all without one.</summary>
        private void DrawGeometries(ISinglePrecisionScreen screen, Vehicle selected)
        {
            if (editableLayer is not null)
            {
                IEnumerable<List<WorldPoint>> shapes = editableLayer;
                // Without a selected vehicle or its position, every committed shape is a
                // candidate.
                if (selected?.Position is { } position)
                {
                    kdTree ??= new(editableLayer.SelectMany(shape => shape.Select(vertex => (shape, vertex))), entry => entry.Vertex);
                    // A shape with several vertices in range comes once per vertex, so Distinct
                    // keeps the first of each.
                    shapes = kdTree.Nearest(position.ToMetres(), distanceMaxima).Select(entry => entry.Shape).Distinct();
                }
                // With the default cap, at most 500 shapes are drawn.
                foreach (List<WorldPoint> shape in shapes.Take(quantidadeMaxima))
                    DrawShape(screen, shape, Geometry);
            }
            // The edited shape is drawn after the committed ones, with a dot on each vertex.
            if (editedShape is null)
                return;
            DrawShape(screen, editedShape, Edited);
            foreach (WorldPoint vertex in editedShape)
                screen.DrawCircle(view.ToScreen(vertex), 4, new Paint(Edited));
        }

        private void DrawShape(ISinglePrecisionScreen screen, List<WorldPoint> shape, Color color)
        {
            var points = shape.Select(view.ToScreen).ToList();
            // A fill needs three vertices. With more than two, the outline closes back to the
            // first vertex; two vertices draw an open segment.
            if (points.Count > 2)
                screen.DrawPolygon(points, new Paint(new Color(70, color.Red, color.Green, color.Blue)));
            screen.DrawPolyline(points.Count > 2 ? points.Append(points[0]) : points, new Paint(color, 2, true));
        }

        /// <summary>The line through A and B across the view, then their marks.</summary>
        private void DrawLineAB(ISinglePrecisionScreen screen)
        {
            if (pontoA is not null && pontoB is not null)
            {
                WorldPoint a = pontoA.ToMetres(), b = pontoB.ToMetres();
                // When A equals B the length is 0, so no line is drawn, but the marks still are.
                double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                if (length > 0)
                {
                    double dx = (b.X - a.X) / length, dy = (b.Y - a.Y) / length;
                    // With an 800×600 view at scale 2, reach is 3 × 800 / 2 = 1200 m on each side
                    // of the foot. The 33 samples then fall 75 m apart.
                    double reach = 3 * Math.Max(view.Width, view.Height) / view.Scale;
                    // Foot is the distance along the line from A to the point nearest the view
                    // centre, so the line stays centred on the view.
                    double foot = (view.CenterX - a.X) * dx + (view.CenterY - a.Y) * dy;
                    // Sampled, so that where a tilted view bends the line it is off screen.
                    var points = Enumerable.Range(0, LineSamples + 1).Select(i => foot - reach + 2 * reach * i / LineSamples)
                        .Select(t => view.ToScreen(a.X + dx * t, a.Y + dy * t));
                    screen.DrawPolyline(points, new Paint(LineAB, 2, true));
                }
            }
            // The marks come after the line so they sit above it. Each is skipped while its point
            // is null.
            DrawPonto(screen, pontoA, "A", ColorA);
            DrawPonto(screen, pontoB, "B", ColorB);
        }

        private void DrawPonto(ISinglePrecisionScreen screen, Position2D ponto, string name, Color color)
        {
            if (ponto is null)
                return;
            Point2D at = view.ToScreen(ponto.ToMetres());
            screen.DrawCircle(at, 10, new Paint(color));
            screen.DrawText(name, at, new Paint(new Color(255, 255, 255), 1, false, 14));
        }

        /// <summary>A shaft that bends a quarter turn to the left or right into an arrow head.</summary>
        private void DrawManobra(ISinglePrecisionScreen screen)
        {
            if (manobra is null)
                return;
            Point2D at = manobra.Pixel;
            // A pixel arrow uses the view scale and its raw angle. A world arrow takes both from
            // view.Local at its point.
            float scale = (float)view.Scale, angle = (float)manobra.Angle.Value;
            if (manobra.Position is not null)
            {
                WorldPoint point = manobra.Position.ToMetres();
                at = view.ToScreen(point);
                (scale, angle) = view.Local(point, manobra.Angle.Value);
            }
            // Size in pixels is metres × scale: 10 m at 3 px/m gives 30 px with a radius of 7.5.
            // Side mirrors x for a right or left turn.
            float size = (float)manobra.Size.Value * scale, radius = size * 0.25f, side = manobra.Direita ? 1 : -1;
            var shaft = new List<Point2D> { new(0, size / 2) };
            // Nine points on a quarter circle, with turn running from 0 to π/2 in steps of π/16.
            for (int i = 0; i <= 8; i++)
            {
                double turn = i * Math.PI / 16;
                shaft.Add(new Point2D(side * radius * (1 - (float)Math.Cos(turn)), -radius * (float)Math.Sin(turn)));
            }
            shaft.Add(new Point2D(side * size * 0.3f, -radius));
            // Save and Restore bracket the translate and rotate, so later drawing keeps the
            // untransformed screen.
            screen.Save();
            screen.Translate(at.X, at.Y);
            screen.Rotate(angle);
            // The stroke is at least 12% of the arrow size, so it thickens as the arrow grows.
            screen.DrawPolyline(shaft, new Paint(manobra.Paint.Color, Math.Max(manobra.Paint.StrokeWidth, size * 0.12f), true));
            screen.DrawPolygon(new[]
            {
                new Point2D(side * size / 2, -radius), new Point2D(side * size * 0.28f, -radius - size * 0.17f),
                new Point2D(side * size * 0.28f, -radius + size * 0.17f)
            }, new Paint(manobra.Paint.Color));
            screen.Restore();
        }
    }
}
