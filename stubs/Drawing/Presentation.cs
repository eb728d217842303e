// Stand-in for the maker's Solribex.Drawing library: the component base classes.
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Drawing.Presentation
{
    /// <summary>Something that paints itself on a platform canvas and may take taps.</summary>
    public abstract class Component
    {
        public event EventHandler DrawInvalidated;

        /// <summary>Asks whoever shows this component to paint it again.</summary>
        public void InvalidateDraw() => DrawInvalidated?.Invoke(this, EventArgs.Empty);

        /// <summary>Paints one frame on <paramref name="canvas"/> (an SKCanvas with the Skia engine).</summary>
        public abstract void Draw(object canvas, float width, float height);

        /// <summary>A tap, in pixels from the top left corner of the drawing.</summary>
        public virtual void Touch(float x, float y)
        {
        }
    }

    public abstract class SinglePrecisionComponent : Component
    {
        private readonly ISinglePrecisionScreenFactory screenFactory;

        protected SinglePrecisionComponent(ISinglePrecisionScreenFactory screenFactory) => this.screenFactory = screenFactory;

        public override void Draw(object canvas, float width, float height) => Draw(screenFactory.Create(canvas, width, height));

        protected abstract void Draw(ISinglePrecisionScreen screen);
    }

    public abstract class DoublePrecisionComponent : Component
    {
        private readonly IDoublePrecisionScreenFactory screenFactory;

        protected DoublePrecisionComponent(IDoublePrecisionScreenFactory screenFactory) => this.screenFactory = screenFactory;

        /// <summary>The part of the world shown: zoom, pan, centring, rotation and tilt.</summary>
        public ScreenView View { get; } = new();

        public override void Draw(object canvas, float width, float height)
        {
            View.Resize(width, height);
            Draw(screenFactory.Create(canvas, width, height, View));
        }

        protected abstract void Draw(IDoublePrecisionScreen screen);
    }
}
