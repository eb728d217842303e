/*
 * Draws a vehicle dashboard from its properties and turns taps on its button row into toggled
 * pressed states and events. Draw fits the 800 by 480 design to the screen with one scale and a
 * centring offset, then places everything in design units through At and Box. Icon renders each
 * lamp and button picture into an image once per scale and lit state, then reuses it. Draw also
 * records each button's screen rectangle, and Touch tests taps against them, so taps find nothing
 * until a frame has been drawn. Dial draws the needles.
 */
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>
    /// Vehicle dashboard on a dark background: a row of warning and state lamps, an rpm dial and a
    /// speed dial with their needles, fuel and temperature gauges, the running hours, N and R, and a
    /// row of nine buttons that a tap toggles. Laid out on an 800 by 480 design, scaled to fit and
    /// centred.
    /// </summary>
    public class Dashboard : SinglePrecisionComponent
    {
        /// <summary>
        /// Every position and size below is in these design units; At, Box and the paints multiply
        /// them by scale.
        /// </summary>
        private const float DesignWidth = 800, DesignHeight = 480;
        private const float DialRadius = 145;
        /// <summary>
        /// Nine 76-unit buttons 88 apart from x 10 end at 790. Starting at y 396, they end at 472,
        /// inside the design.
        /// </summary>
        private const float ButtonSize = 76, ButtonPitch = 88, ButtonsLeft = 10, ButtonsTop = 396;
        /// <summary>
        /// Eleven lamps 72 apart from x 8 end at 792.
        /// </summary>
        private const float LampWidth = 64, LampHeight = 40, LampPitch = 72, LampsLeft = 8, LampsTop = 15;

        private static readonly Color Dim = new(70, 70, 70);
        private static readonly Color Grey = new(150, 150, 150);
        private static readonly Color White = new(240, 240, 240);
        private static readonly Color Red = new(230, 40, 40);
        private static readonly Color Amber = new(255, 170, 0);
        private static readonly Color Green = new(40, 210, 80);
        private static readonly Color Blue = new(60, 140, 255);
        private static readonly Color Needle = new(255, 60, 30);

        /// <summary>
        /// Entry i pairs with LampColors[i] and with the i-th flag of the lamps array in Draw; all
        /// three must stay in the same order and length.
        /// </summary>
        private static readonly string[] LampLabels =
            { "SEAT", "DOOR", "BRAKE", "SUSP L", "SUSP R", "A/C", "BATT", "OIL P", "OIL T", "TRANS T", "TRANS P" };
        private static readonly Color[] LampColors =
            { Green, Red, Red, Amber, Amber, Blue, Red, Red, Red, Red, Red };
        /// <summary>
        /// Nine colours, in the same index order as lightOn, pressed and the events collected in
        /// Touch.
        /// </summary>
        private static readonly Color[] ButtonColors =
            { Green, Amber, Green, Blue, Amber, Red, Amber, Amber, Green };

        private readonly IImageFactory imageFactory;
        /// <summary>
        /// Indexes 0 to 8 are: left sign, left differential, low, high and fog beam, hazard,
        /// emergency, right differential, right sign.
        /// </summary>
        private readonly bool[] lightOn = new bool[9];
        private readonly bool[] pressed = new bool[9];
        /// <summary>
        /// Keyed by icon number (0–10 lamps, 11–19 buttons) and lit state. The cache is emptied
        /// whenever the scale changes.
        /// </summary>
        private readonly Dictionary<(int Icon, bool Lit), ImageWrapper> icons = new();
        private float iconScale;
        /// <summary>
        /// Screen-pixel rectangles, centring offset included; empty until the first Draw.
        /// </summary>
        private Rectangle2D[] buttonRectangles = Array.Empty<Rectangle2D>();
        /// <summary>Pixels per design unit of the last frame.</summary>
        private float scale;

        public Dashboard(ISinglePrecisionScreenFactory singlePrecisionScreenFactory, IImageFactory imageFactory)
            : base(singlePrecisionScreenFactory) => this.imageFactory = imageFactory;

        /// <summary>
        /// Raised only by Touch; setting a pressed property raises none of these.
        /// </summary>
        public event Action LeftSignButtonClicked;
        public event Action LeftDifferentialButtonClicked;
        public event Action LowBeamButtonClicked;
        public event Action HighBeamButtonClicked;
        public event Action FogBeamButtonClicked;
        public event Action HazardLightButtonClicked;
        public event Action EmergencyLightButtonClicked;
        public event Action RightDifferentialButtonClicked;
        public event Action RightSignButtonClicked;

        public int RunningHours { get; set; }
        public int MaxRpm { get; set; } = 30;
        public int MaxSpeed { get; set; } = 80;
        public int Rpm { get; set; }
        public int Speed { get; set; }
        /// <summary>
        /// Number of ticks per dial including both ends. With 31, labels fall every fifth tick: 0,
        /// 5, …, 30 on the rpm dial.
        /// </summary>
        public int GraduationsAmount { get; set; } = 31;
        public int FuelMaxLevel { get; set; } = 100;
        public int FuelLevel { get; set; }
        /// <summary>
        /// At or below this level, the fuel bar and text turn amber.
        /// </summary>
        public int FuelLowLevelThreshold { get; set; } = 20;
        public int MaxTemperature { get; set; } = 100;
        public int Temperature { get; set; }
        /// <summary>
        /// At or above this temperature, the bar and text turn red.
        /// </summary>
        public int HighTemperatureThreshold { get; set; } = 80;

        public bool IsOperatorOnSeat { get; set; }
        public bool IsDoorOpen { get; set; }
        public bool IsEmergencyBrakeActivated { get; set; }
        public bool IsLeftSuspensionAtMaximumPressure { get; set; }
        public bool IsRightSuspensionAtMaximumPressure { get; set; }
        public bool IsAirConditionerOn { get; set; }
        public bool IsBatteryTooLow { get; set; }
        public bool IsOilPressureTooHigh { get; set; }
        public bool IsOilTemperatureTooHigh { get; set; }
        public bool IsTransmissionTemperatureTooHigh { get; set; }
        public bool IsTransmissionPressureTooHigh { get; set; }
        public bool IsNeutral { get; set; }
        public bool IsReverse { get; set; }

        public bool IsLeftSignButtonLightOn { get => lightOn[0]; set => lightOn[0] = value; }
        public bool IsLeftDifferentialButtonLightOn { get => lightOn[1]; set => lightOn[1] = value; }
        public bool IsLowBeamButtonLightOn { get => lightOn[2]; set => lightOn[2] = value; }
        public bool IsHighBeamButtonLightOn { get => lightOn[3]; set => lightOn[3] = value; }
        public bool IsFogBeamButtonLightOn { get => lightOn[4]; set => lightOn[4] = value; }
        public bool IsHazardLightButtonLightOn { get => lightOn[5]; set => lightOn[5] = value; }
        public bool IsEmergencyLightButtonLightOn { get => lightOn[6]; set => lightOn[6] = value; }
        public bool IsRightDifferentialLightButtonLightOn { get => lightOn[7]; set => lightOn[7] = value; }
        public bool IsRightSignButtonLightOn { get => lightOn[8]; set => lightOn[8] = value; }

        /// <summary>
        /// These setters change only the stored state and call no InvalidateDraw; Touch toggles the
        /// same array.
        /// </summary>
        public bool IsLeftSignButtonPressed { get => pressed[0]; set => pressed[0] = value; }
        public bool IsLeftDifferentialButtonPressed { get => pressed[1]; set => pressed[1] = value; }
        public bool IsLowBeamButtonPressed { get => pressed[2]; set => pressed[2] = value; }
        public bool IsHighBeamButtonPressed { get => pressed[3]; set => pressed[3] = value; }
        public bool IsFogBeamButtonPressed { get => pressed[4]; set => pressed[4] = value; }
        public bool IsHazardLightButtonPressed { get => pressed[5]; set => pressed[5] = value; }
        public bool IsEmergencyLightButtonPressed { get => pressed[6]; set => pressed[6] = value; }
        public bool IsRightDifferentialButtonPressed { get => pressed[7]; set => pressed[7] = value; }
        public bool IsRightSignButtonPressed { get => pressed[8]; set => pressed[8] = value; }

        /// <summary>A tap on a button toggles its pressed state, then raises its Clicked event.</summary>
        public override void Touch(float x, float y)
        {
            // Taps come in screen pixels, matching buttonRectangles; the first containing
            // rectangle gives the button index.
            int index = Array.FindIndex(buttonRectangles, rectangle => rectangle.Contains(new Point2D(x, y)));
            if (index < 0)
                return;
            // The state is toggled before the event, so handlers read the new value.
            pressed[index] = !pressed[index];
            InvalidateDraw();
            // Built at tap time so current subscribers are used; an event with no subscribers is
            // skipped by the null check.
            Action[] clicked =
            {
                LeftSignButtonClicked, LeftDifferentialButtonClicked, LowBeamButtonClicked, HighBeamButtonClicked,
                FogBeamButtonClicked, HazardLightButtonClicked, EmergencyLightButtonClicked,
                RightDifferentialButtonClicked, RightSignButtonClicked
            };
            clicked[index]?.Invoke();
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            // Uniform scale; for example, 1024 by 600 gives min(1.28, 1.25) = 1.25, with left
            // (1024 − 1000) / 2 = 12 and top 0.
            scale = Math.Min(screen.Width / DesignWidth, screen.Height / DesignHeight);
            if (scale <= 0)
                return;
            float left = (screen.Width - DesignWidth * scale) / 2, top = (screen.Height - DesignHeight * scale) / 2;
            // Cached images were made at a pixel size for the old scale, so they are dropped and
            // rebuilt on demand. The comparison is exact float equality.
            if (scale != iconScale)
            {
                icons.Clear();
                iconScale = scale;
            }
            screen.Save();
            // From here on, drawing is relative to the centred design area. The rectangles stored
            // at the end add left and top themselves, because Touch does not pass through this
            // translation.
            screen.Translate(left, top);

            // Order matches LampLabels and LampColors.
            bool[] lamps =
            {
                IsOperatorOnSeat, IsDoorOpen, IsEmergencyBrakeActivated, IsLeftSuspensionAtMaximumPressure,
                IsRightSuspensionAtMaximumPressure, IsAirConditionerOn, IsBatteryTooLow, IsOilPressureTooHigh,
                IsOilTemperatureTooHigh, IsTransmissionTemperatureTooHigh, IsTransmissionPressureTooHigh
            };
            for (int i = 0; i < lamps.Length; i++)
                screen.DrawImage(Icon(i, lamps[i], LampWidth, LampHeight),
                    Box(LampsLeft + i * LampPitch, LampsTop, LampWidth, LampHeight));

            // Dial centres at x 175 and 625 with radius 145 span x 30–320 and 480–770.
            DrawDial(screen, 175, 235, Rpm, MaxRpm, "RPM");
            DrawDial(screen, 625, 235, Speed, MaxSpeed, "km/h");
            DrawText(screen, "N", 370, 100, 36, IsNeutral ? Green : Dim);
            DrawText(screen, "R", 430, 100, 36, IsReverse ? Amber : Dim);
            DrawGauge(screen, 345, "FUEL", $"{FuelLevel}", FuelLevel, FuelMaxLevel, FuelLowLevelThreshold,
                FuelLevel <= FuelLowLevelThreshold ? Amber : Green);
            DrawGauge(screen, 425, "TEMP", $"{Temperature}°", Temperature, MaxTemperature, HighTemperatureThreshold,
                Temperature >= HighTemperatureThreshold ? Red : Blue);
            DrawText(screen, "HOURS", 400, 356, 12, Grey);
            DrawText(screen, $"{RunningHours} h", 400, 376, 18, White);

            var rectangles = new Rectangle2D[9];
            for (int i = 0; i < rectangles.Length; i++)
            {
                // A pressed button has a darker face, a thicker white border, and an icon 4 units
                // smaller shifted 2 right and 4 down.
                float x = ButtonsLeft + i * ButtonPitch, inset = pressed[i] ? 4 : 0;
                screen.DrawRectangle(Box(x, ButtonsTop, ButtonSize, ButtonSize), new Paint(pressed[i] ? new Color(25, 25, 25) : new Color(55, 55, 55)));
                screen.DrawRectangle(Box(x, ButtonsTop, ButtonSize, ButtonSize),
                    new Paint(pressed[i] ? White : Grey, (pressed[i] ? 4 : 2) * scale, true));
                // Button icons use numbers 11 to 19 and are rendered 60 units square; pressed ones
                // are then drawn into a 56-unit box.
                screen.DrawImage(Icon(LampLabels.Length + i, lightOn[i], ButtonSize - 16),
                    Box(x + 8 + inset / 2, ButtonsTop + 8 + inset, ButtonSize - 16 - inset, ButtonSize - 16 - inset));
                // Same box as above, in screen pixels.
                rectangles[i] = new Rectangle2D(left + x * scale, top + ButtonsTop * scale, ButtonSize * scale, ButtonSize * scale);
            }
            // The array is replaced whole after the loop, so Touch never sees a partly filled one.
            buttonRectangles = rectangles;
            screen.Restore();
        }

        /// <summary>
        /// Design units to pixels, without the centring offset that Translate supplies.
        /// </summary>
        private Point2D At(float x, float y) => new(x * scale, y * scale);

        private Rectangle2D Box(float x, float y, float width, float height) => new(x * scale, y * scale, width * scale, height * scale);

        private void DrawText(ISinglePrecisionScreen screen, string text, float x, float y, float size, Color color) =>
            screen.DrawText(text, At(x, y), new Paint(color, 1, false, size * scale));

        private void DrawDial(ISinglePrecisionScreen screen, float x, float y, int value, int max, string unit)
        {
            Point2D center = At(x, y);
            float radius = DialRadius * scale;
            var dial = new Dial(screen, center, radius, max);
            // The grey arc covers the scale from 135° for 270°.
            screen.DrawArc(center, radius, Dial.AngleAt(0), Dial.AngleAt(1) - Dial.AngleAt(0), new Paint(Grey, 3 * scale, true));
            int count = GraduationsAmount;
            // Each labelStep-th tick is major and labelled; with 2 ticks the step is 1 and both
            // are labelled.
            int labelStep = Math.Max(1, (count - 1) / 6);
            var tick = new Paint(White, 2 * scale, true);
            var label = new Paint(White, 1, false, radius * 0.12f);
            // Fewer than two ticks would divide by zero below, so none are drawn.
            for (int i = 0; i < count && count > 1; i++)
            {
                bool major = i % labelStep == 0;
                float angle = Dial.AngleAt((float)i / (count - 1));
                screen.DrawLine(dial.At(angle, radius), dial.At(angle, radius * (major ? 0.85f : 0.92f)), tick);
                if (major)
                    screen.DrawText($"{(double)max * i / (count - 1):0}", dial.At(angle, radius * 0.72f), label);
            }

            // AngleOf clamps the value, so values past max rest at the scale's end, and max 0 puts
            // the needle at the start.
            dial.Needle(value, Needle);
            screen.DrawCircle(center, radius * 0.07f, new Paint(Grey));
            // Angle 90 points to +y, into the gap at the bottom of the scale: the value sits at
            // half the radius, the unit below it.
            screen.DrawText($"{value}", dial.At(90, radius * 0.5f), new Paint(White, 1, false, radius * 0.22f));
            screen.DrawText(unit, dial.At(90, radius * 0.72f), new Paint(Grey, 1, false, radius * 0.11f));
        }

        /// <summary>A vertical bar filled to value of max, with a mark at the threshold.</summary>
        private void DrawGauge(ISinglePrecisionScreen screen, float x, string name, string text, int value, int max,
            int threshold, Color color)
        {
            // The bar runs from y 130 to 300 in design units.
            const float Top = 130, Height = 170, Width = 30;
            // The fill is clamped to 0–1, and a max of zero or less gives an empty bar; for
            // example, fuel 50 of 100 fills 85 units from y 215.
            float Fraction(int level) => max > 0 ? Math.Clamp((float)level / max, 0, 1) : 0;
            float filled = Height * Fraction(value);
            screen.DrawRectangle(Box(x, Top + Height - filled, Width, filled), new Paint(color));
            screen.DrawRectangle(Box(x, Top, Width, Height), new Paint(Grey, 2 * scale, true));
            // A threshold of 20 of 100 puts the mark at 130 + 170 × 0.8 = 266.
            float mark = Top + Height * (1 - Fraction(threshold));
            screen.DrawLine(At(x - 5, mark), At(x + Width + 5, mark), new Paint(White, 2 * scale, true));
            DrawText(screen, name, x + Width / 2, 316, 14, Grey);
            DrawText(screen, text, x + Width / 2, 336, 16, color);
        }

        /// <summary>Lamp and button icons are drawn once per size into images, lit and unlit.</summary>
        private ImageWrapper Icon(int icon, bool lit, float width, float height = 0)
        {
            // A cache hit returns the stored image; a miss renders one below.
            if (icons.TryGetValue((icon, lit), out ImageWrapper image))
                return image;
            // Pixel size is rounded up; a height of 0 means square. For example, a 64 by 40 lamp
            // at scale 1.25 becomes 80 by 50.
            int w = (int)MathF.Ceiling(width * scale), h = (int)MathF.Ceiling((height > 0 ? height : width) * scale);
            Color color = icon < LampLabels.Length ? LampColors[icon] : ButtonColors[icon - LampLabels.Length];
            // The callback draws the lamp or button picture on the screen it receives, and the
            // result is stored under the same key.
            image = imageFactory.CreateImage(w, h, screen =>
            {
                if (icon < LampLabels.Length)
                    DrawLamp(screen, LampLabels[icon], lit ? color : Dim, lit);
                else
                    DrawButtonIcon(screen, icon - LampLabels.Length, lit ? color : Grey);
            });
            icons[(icon, lit)] = image;
            return image;
        }

        private static void DrawLamp(ISinglePrecisionScreen screen, string text, Color color, bool lit)
        {
            float w = screen.Width, h = screen.Height;
            // The frame is inset by one pixel so its two-pixel stroke stays inside the image.
            var frame = new Rectangle2D(1, 1, w - 2, h - 2);
            // A lit lamp is filled in its colour with black text; an unlit one is an outline with
            // grey text.
            if (lit)
                screen.DrawRectangle(frame, new Paint(color));
            screen.DrawRectangle(frame, new Paint(color, 2, true));
            var paint = new Paint(lit ? new Color(0, 0, 0) : Grey, 1, false, h * 0.4f);
            // The text only ever shrinks, to fit 85% of the width; for example, 80 pixels measured
            // in a 64-wide lamp scales by 0.68.
            paint.TextSize *= Math.Min(1, w * 0.85f / screen.MeasureText(text, paint));
            screen.DrawText(text, new Point2D(w / 2, h / 2), paint);
        }

        /// <summary>Button pictograms on a unit square: signs, differentials, beams, hazard and beacon.</summary>
        private static void DrawButtonIcon(ISinglePrecisionScreen screen, int button, Color color)
        {
            float size = screen.Width;
            // Icon coordinates run 0–1 across the square image's width.
            Point2D U(float x, float y) => new(x * size, y * size);
            var fill = new Paint(color);
            var stroke = new Paint(color, size * 0.06f, true);
            switch (button)
            {
                case 0:
                case 8:
                    // (x, y) pairs of a left-pointing arrow; button 8 mirrors it through 1 − x.
                    float[] arrow = { 0.15f, 0.5f, 0.45f, 0.2f, 0.45f, 0.38f, 0.85f, 0.38f, 0.85f, 0.62f, 0.45f, 0.62f, 0.45f, 0.8f };
                    screen.DrawPolygon(Enumerable.Range(0, arrow.Length / 2)
                        .Select(i => U(button == 0 ? arrow[2 * i] : 1 - arrow[2 * i], arrow[2 * i + 1])), fill);
                    break;
                case 1:
                case 7:
                    screen.DrawLine(U(0.1f, 0.5f), U(0.9f, 0.5f), stroke);
                    // The black disc hides the axle line inside the ring before the outline is
                    // drawn.
                    screen.DrawCircle(U(0.5f, 0.5f), size * 0.2f, new Paint(new Color(0, 0, 0)));
                    screen.DrawCircle(U(0.5f, 0.5f), size * 0.2f, stroke);
                    screen.DrawText(button == 1 ? "L" : "R", U(0.5f, 0.5f), new Paint(color, 1, false, size * 0.26f));
                    screen.DrawText("DIFF", U(0.5f, 0.14f), new Paint(color, 1, false, size * 0.2f));
                    break;
                case 2:
                case 3:
                case 4:
                    // Half-disc lamp with four rays; the low beam's rays slope down by 0.12, and
                    // the fog beam adds a wavy line across them.
                    screen.DrawArc(U(0.6f, 0.5f), size * 0.24f, -90, 180, fill);
                    float drop = button == 2 ? 0.12f : 0;
                    for (int i = 0; i < 4; i++)
                    {
                        float y = 0.32f + i * 0.12f;
                        screen.DrawLine(U(0.5f, y), U(0.12f, y + drop), stroke);
                    }
                    if (button == 4)
                        screen.DrawPolyline(new[] { U(0.32f, 0.2f), U(0.26f, 0.35f), U(0.38f, 0.5f), U(0.26f, 0.65f), U(0.32f, 0.8f) }, stroke);
                    break;
                case 5:
                    screen.DrawPolygon(new[] { U(0.5f, 0.12f), U(0.9f, 0.82f), U(0.1f, 0.82f) }, stroke);
                    screen.DrawPolygon(new[] { U(0.5f, 0.4f), U(0.68f, 0.7f), U(0.32f, 0.7f) }, stroke);
                    break;
                // Button 6, and any other index, gets the beacon picture.
                default:
                    screen.DrawArc(U(0.5f, 0.66f), size * 0.24f, 180, 180, fill);
                    screen.DrawRectangle(new Rectangle2D(size * 0.2f, size * 0.68f, size * 0.6f, size * 0.12f), fill);
                    screen.DrawLine(U(0.5f, 0.1f), U(0.5f, 0.26f), stroke);
                    screen.DrawLine(U(0.14f, 0.24f), U(0.26f, 0.36f), stroke);
                    screen.DrawLine(U(0.86f, 0.24f), U(0.74f, 0.36f), stroke);
                    break;
            }
        }
    }
}
