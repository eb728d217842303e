/*
 * Keeps one world-to-screen view (scale, centre, rotation, tilt) and a layer of vehicles, and asks
 * for a redraw through InvalidateDrawMapa after each change, unless redraws are held back with
 * SetInvalidateDrawBoolean(false). Draw first fits the view to the screen. In navigation mode it
 * then recentres and turns the view on the selected vehicle before painting the background, the
 * geometries, the A-B line, the images, the icons and DrawManobra. Vehicles come last, with the
 * selected one on top. Geographic positions go through ToMetres before the view turns them into
 * pixels. Headings are stored negated in Vehicle.Rotation and read back through Heading.
 */
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;
using WorldPoint = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Apresentacao.Graficos.MapaShape
{
    /// <summary>
    /// Route map with vehicles, in world metres shown through a <see cref="ScreenView"/>: the nearest
    /// geometries of the editable layer, the line through points A and B, images, icons, a turn arrow
    /// and the vehicles with their implements. In navigation mode the map follows and turns with the
    /// selected vehicle; otherwise north is up and the vehicles turn.
    /// </summary>
    public partial class MapaComponent : SinglePrecisionComponent
    {
        /// <summary>
        /// The body length in metres. With MinVehiclePixels it sets the smallest drawing scale for
        /// vehicles: 24 / 5 = 4.8 pixels per metre, below which a vehicle stops shrinking.
        /// </summary>
        private const float VehicleLength = 5;
        private const float ImplementDepth = 1.5f;
        private const float MinVehiclePixels = 24;
        /// <summary>
        /// Each plus or minus step moves the stored tilt by 5, and ChangeTilt clamps it to between
        /// 5 and 60, so the buttons never bring the tilt down to 0.
        /// </summary>
        private const double PerspectiveStep = 5;
        private const double MaxTilt = 60;
        /// <summary>
        /// Margin handed to view.Fit when Centralize frames the contents.
        /// </summary>
        private const double FitMargin = 10;

        private static readonly Color Background = new(236, 240, 228);
        private static readonly Color Body = new(90, 110, 140);
        private static readonly Color SelectedBody = new(255, 140, 0);
        private static readonly Color SelectedMark = new(255, 215, 0);
        private static readonly Color Outline = new(30, 30, 30);
        private static readonly Color Section = new(40, 160, 60);

        private readonly IImageFactory imageFactory;
        private readonly ScreenView view = new();
        /// <summary>
        /// The gate checked by InvalidateDrawMapa; only a forced call gets past it while it is
        /// false.
        /// </summary>
        private bool invalidateDraw = true;
        private bool perspectiveMode;
        /// <summary>
        /// Kept while perspective mode is off, so switching the mode back on restores the last tilt
        /// rather than the default.
        /// </summary>
        private double perspectiveTilt = 45;

        public MapaComponent(ISinglePrecisionScreenFactory singlePrecisionScreenFactory, IImageFactory imageFactory)
            : base(singlePrecisionScreenFactory)
        {
            this.imageFactory = imageFactory;
            // The property initializer for ZoomValueDefault does not run its setter, so this line
            // is what puts the default scale of 15 into the view.
            view.Scale = ZoomValueDefault;
        }

        /// <summary>Pixels per metre; setting it resets the zoom.</summary>
        public float ZoomValueDefault
        {
            get => field;
            // Assigning a value replaces the view's current scale, which drops any ZoomIn or
            // ZoomOut done before.
            set
            {
                field = value;
                view.Scale = value;
                InvalidateDrawMapa(false);
            }
        } = 15;

        public bool NavigationMode { get; private set; }

        public VehicleLayer LayerVehicles { get; } = new();

        public Vehicle SelectedVehicle => LayerVehicles.SelectedVehicle;

        /// <summary>While false, changes wait for a forced <see cref="InvalidateDrawMapa"/> to be shown.</summary>
        public void SetInvalidateDrawBoolean(bool invalidate)
        {
            invalidateDraw = invalidate;
            // Switching the gate back on redraws at once, which shows the changes held back while
            // it was off.
            InvalidateDrawMapa(false);
        }

        public void InvalidateDrawMapa(bool force)
        {
            if (force || invalidateDraw)
                InvalidateDraw();
        }

        public void SetNavigationMode(bool navigation)
        {
            NavigationMode = navigation;
            // Leaving navigation puts north back up. The centre stays where the last follow left
            // it.
            if (!navigation)
                view.Rotation = 0;
            InvalidateDrawMapa(false);
        }

        public void SetPerspectiveMode(bool perspective)
        {
            perspectiveMode = perspective;
            view.Tilt = perspective ? perspectiveTilt : 0;
            InvalidateDrawMapa(false);
        }

        public void SetPerspectivePlus() => ChangeTilt(PerspectiveStep);

        public void SetPerspectiveMinus() => ChangeTilt(-PerspectiveStep);

        private void ChangeTilt(double step)
        {
            // For example, 45 + 5 gives 50, and at 60 a further plus stays at 60. Re-applying the
            // mode only copies the tilt into the view when perspective mode is on.
            perspectiveTilt = Math.Clamp(perspectiveTilt + step, PerspectiveStep, MaxTilt);
            SetPerspectiveMode(perspectiveMode);
        }

        public void ZoomIn()
        {
            // The view is zoomed by a factor of 2 here and 0.5 in ZoomOut.
            view.Zoom(2);
            InvalidateDrawMapa(false);
        }

        public void ZoomOut()
        {
            view.Zoom(0.5);
            InvalidateDrawMapa(false);
        }

        /// <summary>Top view fitting all that the map holds.</summary>
        public void Centralize()
        {
            // Centralize forces a top view but leaves perspectiveMode set, so the next plus or
            // minus step brings the tilt back.
            view.Tilt = 0;
            // The points to frame are the vehicle positions in metres plus every point of the
            // editable layer's shapes. When there are none, only the tilt changes. This method
            // does not redraw; VistaAerea adds the redraw.
            var points = Positions().Select(Geo.ToMetres).Concat(editableLayer?.SelectMany(shape => shape) ?? []).ToList();
            if (points.Count > 0)
                view.Fit(points, FitMargin);
        }

        public void VistaAerea()
        {
            Centralize();
            InvalidateDrawMapa(false);
        }

        public void AddVehicle(float implementWidth, int numberOfSections)
        {
            // The layer selects each vehicle it adds, so the newest vehicle becomes the selected
            // one.
            LayerVehicles.Add(new Vehicle(implementWidth, numberOfSections));
            InvalidateDrawMapa(false);
        }

        public void SelectVehicle(int index)
        {
            LayerVehicles.Select(index);
            InvalidateDrawMapa(false);
        }

        public void ClearAllVehicles()
        {
            LayerVehicles.Clear();
            InvalidateDrawMapa(false);
        }

        public Position2D GetSelectedVehiclePosition() => SelectedVehicle?.Position;

        public void SetSelectedVehiclePosition(Position2D position) => SetVehiclePosition(position, -1);

        /// <summary>Places the vehicle at <paramref name="index"/>, -1 for the selected one.</summary>
        public void SetVehiclePosition(Position2D position, int index)
        {
            // An index of -1 resolves to the selected vehicle. An index outside the layer, or -1
            // with nothing selected, gives null and the call does nothing.
            if (LayerVehicles.Get(index) is not { } vehicle)
                return;
            vehicle.Position = position;
            InvalidateDrawMapa(false);
        }

        // In navigation mode the map turns with the selected vehicle at each draw, so the navigation
        // and compass rotations both set the vehicle's heading; only the mode tells what turns on screen.
        public void RotateVehicleNavigationModeAbsoluteAngle(ArcDegree heading, int index = -1) => Turn(index, heading.Value, false);

        /// <summary>
        /// The same as the navigation variant: it sets the absolute heading of the vehicle at
        /// index, or of the selected vehicle for -1.
        /// </summary>
        public void RotateVehicleCompasAbsoluteAngle(ArcDegree heading, int index = -1) => Turn(index, heading.Value, false);

        /// <summary>
        /// This increment always applies to the selected vehicle.
        /// </summary>
        public void RotateVehicleNavigationModeOnAngleIncrement(double angleIncrement) => Turn(-1, angleIncrement, true);

        public void RotateVehicleCompasAngleIncrement(ArcDegree angleIncrement, int vehicleIndex = -1) => Turn(vehicleIndex, angleIncrement.Value, true);

        private void Turn(int index, double heading, bool increment)
        {
            if (LayerVehicles.Get(index) is not { } vehicle)
                return;
            // Rotation holds the heading negated. An increment adds to the current heading:
            // heading 30 (Rotation -30) plus 15 gives Rotation -45, that is heading 45. An
            // absolute heading of 90 is stored as Rotation -90.
            vehicle.Rotation = new ArcDegree(-(increment ? vehicle.Heading + heading : heading));
            InvalidateDrawMapa(false);
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            // The view is resized at every draw so it matches the present screen before anything
            // is projected.
            view.Resize(screen.Width, screen.Height);
            Vehicle selected = SelectedVehicle;
            // The view only follows a vehicle that is selected and placed. Otherwise it keeps its
            // last centre and rotation, even in navigation mode.
            if (NavigationMode && selected?.Position is { } followed)
            {
                WorldPoint centre = followed.ToMetres();
                view.CenterX = centre.X;
                view.CenterY = centre.Y;
                view.Rotation = selected.Heading;
            }
            screen.DrawRectangle(new Rectangle2D(0, 0, screen.Width, screen.Height), new Paint(Background));
            DrawGeometries(screen, selected);
            DrawLineAB(screen);
            foreach (MapImage image in images)
                DrawAt(screen, image.Position, image.Image, image.Rectangle);
            foreach ((IconInformation icon, ImageWrapper image) in icons)
                DrawAt(screen, icon.Position, image, new Rectangle2D(-image.Width / 2f, -image.Height / 2f, image.Width, image.Height));
            DrawManobra(screen);
            // All vehicles except the selected one are drawn first, and the selected one is
            // appended so it paints over the rest. With no selection a null is appended, and
            // DrawVehicle skips it.
            foreach (Vehicle vehicle in LayerVehicles.Vehicles.Where(vehicle => vehicle != selected).Append(selected))
                DrawVehicle(screen, vehicle, vehicle == selected);
        }

        private void DrawAt(ISinglePrecisionScreen screen, Position2D position, ImageWrapper image, Rectangle2D rectangle)
        {
            Point2D at = view.ToScreen(position.ToMetres());
            // The rectangle is an offset from the anchor point, so the icons above pass minus half
            // their size to centre themselves on their position.
            screen.DrawImage(image, rectangle with { Left = at.X + rectangle.Left, Top = at.Y + rectangle.Top });
        }

        private void DrawVehicle(ISinglePrecisionScreen screen, Vehicle vehicle, bool selected)
        {
            // Skips a null entry and a vehicle that has not been placed.
            if (vehicle?.Position is null)
                return;
            WorldPoint point = vehicle.Position.ToMetres();
            (float scale, float heading) = view.Local(point, vehicle.Heading);
            // Far out the symbol keeps a legible size, the implement in proportion.
            scale = Math.Max(scale, MinVehiclePixels / VehicleLength);
            // The position is projected after the scale is clamped; the clamp only changes the
            // symbol's size, not where it sits.
            Point2D at = view.ToScreen(point);
            // The selection ring's radius is three quarters of the drawn body length.
            if (selected)
                screen.DrawCircle(at, VehicleLength * scale * 0.75f, new Paint(SelectedMark, 3, true));
            // The implement is drawn before the body so the body paints over it. It gets one
            // section colour per section.
            VehicleSymbol.DrawImplement(screen, at, heading, VehicleLength * scale * 0.7f, vehicle.ImplementWidth * scale,
                ImplementDepth * scale, Enumerable.Repeat(Section, vehicle.NumberOfSections).ToArray(), Outline);
            VehicleSymbol.Draw(screen, at, heading, VehicleLength * scale, selected ? SelectedBody : Body, Outline);
        }
    }
}
