/*
 * A tank gauge whose layout is worked out from the top and bottom edges inward. An optional
 * capacity text above and an optional current-amount text below each reserve 1.6 times their text
 * size. The height left over is split into a lid, a body and a foot, each of the lid and foot
 * taking a tenth of it. The body is filled from its bottom in proportion to TankCurrent over
 * TankSize. Every property setter goes through Set, which stores a value and notifies listeners
 * only when the value differs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Apresentacao.Graficos
{
    /// <summary>
    /// Tank level gauge: the tank's lid in TankUpColor, its body filled in TankColor up to
    /// TankCurrent over TankSize, its base in TankDownColor; the capacity with its unit written above
    /// and the current amount with its unit below. Each property raises PropertyChanged under its own
    /// name when its value changes.
    /// </summary>
    public class TankSpreader : SinglePrecisionComponent, INotifyPropertyChanged
    {
        /// <summary>
        /// Fixed at construction and written after both the capacity and the current amount.
        /// </summary>
        private readonly string unit;
        private float tankSize, tankCurrent, textUpSize, textDownSize;
        private bool showUpText, showDownText;
        private Color tankColor, tankUpColor, tankDownColor, textUpColor, textDownColor;

        public TankSpreader(ISinglePrecisionScreenFactory screenFactory, Color tankUpColor, Color tankColor,
            Color tankDownColor, Color textColor, float tankSize, string unit, bool showUpText, bool showDownText,
            float textUpSize, float textDownSize) : base(screenFactory)
        {
            this.tankUpColor = tankUpColor;
            this.tankColor = tankColor;
            this.tankDownColor = tankDownColor;
            // Both text colours start from the one constructor colour and can be set apart later.
            textUpColor = textDownColor = textColor;
            this.tankSize = tankSize;
            this.unit = unit;
            this.showUpText = showUpText;
            this.showDownText = showDownText;
            this.textUpSize = textUpSize;
            this.textDownSize = textDownSize;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public float TankSize { get => tankSize; set => Set(ref tankSize, value); }

        public float TankCurrent { get => tankCurrent; set => Set(ref tankCurrent, value); }

        /// <summary>Percent of the standard text size, a tenth of the smaller side of the screen.</summary>
        public float TextUpSize { get => textUpSize; set => Set(ref textUpSize, value); }

        /// <summary>Percent of the standard text size, a tenth of the smaller side of the screen.</summary>
        public float TextDownSize { get => textDownSize; set => Set(ref textDownSize, value); }

        public bool ShowUpText { get => showUpText; set => Set(ref showUpText, value); }

        public bool ShowDownText { get => showDownText; set => Set(ref showDownText, value); }

        public Color TankColor { get => tankColor; set => Set(ref tankColor, value); }

        public Color TankUpColor { get => tankUpColor; set => Set(ref tankUpColor, value); }

        public Color TankDownColor { get => tankDownColor; set => Set(ref tankDownColor, value); }

        public Color TextUpColor { get => textUpColor; set => Set(ref textUpColor, value); }

        public Color TextDownColor { get => textDownColor; set => Set(ref textDownColor, value); }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value, as judged by the type's default comparer (Color included), raises no
            // event.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            // CallerMemberName supplies the name of the calling property, so each setter notifies
            // under its own name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void Draw(ISinglePrecisionScreen screen)
        {
            // The standard text size is a tenth of the smaller side. For example, on 200 × 300 it
            // is 20, and a TextUpSize of 150 gives 30.
            float width = screen.Width, standard = Math.Min(width, screen.Height) / 10;
            float upSize = standard * TextUpSize / 100, downSize = standard * TextDownSize / 100;
            float top = 0, bottom = screen.Height;
            if (ShowUpText)
            {
                // The capacity is written at the horizontal middle, 0.8 text sizes below the top.
                screen.DrawText($"{TankSize:0.#} {unit}", new Point2D(width / 2, upSize * 0.8f),
                    new Paint(TextUpColor, 1, false, upSize));
                top = upSize * 1.6f;
            }
            if (ShowDownText)
            {
                screen.DrawText($"{TankCurrent:0.#} {unit}", new Point2D(width / 2, bottom - downSize * 0.8f),
                    new Paint(TextDownColor, 1, false, downSize));
                // The lower text reserves 1.6 sizes off the bottom, the same as the upper text
                // does at the top.
                bottom -= downSize * 1.6f;
            }
            // The cap height is 10% of the height left. The tank is half the screen wide and
            // centred.
            float cap = (bottom - top) * 0.1f, tankWidth = width * 0.5f, left = (width - tankWidth) / 2;
            // For example, a 300-pixel height with no texts gives a cap of 30 and a body from 30
            // to 270, 240 high.
            float bodyTop = top + cap, bodyHeight = bottom - cap - bodyTop;
            // When the texts leave no room, only the texts that were already drawn remain.
            if (bodyHeight <= 0)
                return;
            var outline = new Paint(TankColor, Math.Max(1, standard * 0.05f), true);
            // A TankSize of zero or less draws an empty tank, and the ratio is clamped to 0..1.
            // For example, 60 of 200 over a 240-pixel body gives 72 pixels of fill.
            float level = TankSize > 0 ? Math.Clamp(TankCurrent / TankSize, 0, 1) * bodyHeight : 0;
            // The fill rises from the body's bottom edge.
            screen.DrawRectangle(new Rectangle2D(left, bodyTop + bodyHeight - level, tankWidth, level), new Paint(TankColor));
            screen.DrawRectangle(new Rectangle2D(left, bodyTop, tankWidth, bodyHeight), outline);
            // The lid is 80% of the tank width and the foot 110%, both centred on the body.
            var lid = new Rectangle2D(left + tankWidth * 0.1f, top, tankWidth * 0.8f, cap);
            var foot = new Rectangle2D(left - tankWidth * 0.05f, bottom - cap, tankWidth * 1.1f, cap);
            // Each part is filled first and outlined second, so the outline stays visible.
            screen.DrawRectangle(lid, new Paint(TankUpColor));
            screen.DrawRectangle(lid, outline);
            screen.DrawRectangle(foot, new Paint(TankDownColor));
            screen.DrawRectangle(foot, outline);
        }
    }
}
