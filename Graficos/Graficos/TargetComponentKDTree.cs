using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// The target that draws, through a k-d tree, only the positions within its radius, at most
    /// CantidadeMaxDePontosEmTarget of them, nearest to the centre first. It starts fully zoomed
    /// out: the radius is the number of circles, in metres.
    /// </summary>
    public class TargetComponentKDTree : TargetComponent
    {
        private IReadOnlyList<Point2D> indexed;
        private KdTree<Point2D> tree;
        private int cantidadeMaxDePontosEmTarget = -1;

        public TargetComponentKDTree(IDoublePrecisionScreenFactory screenFactory, int numberOfCircles, float pointRadius,
            bool crossVisible) : base(screenFactory, numberOfCircles, numberOfCircles, pointRadius, crossVisible)
        {
        }

        /// <summary>A new circle count is also the radius, fully zoomed out.</summary>
        public override void SetNumberOfCircles(int numberOfCircles)
        {
            base.SetNumberOfCircles(numberOfCircles);
            SetTargetRadius(numberOfCircles);
        }

        /// <summary>The most positions drawn; -1: all within the radius.</summary>
        public int CantidadeMaxDePontosEmTarget
        {
            get => cantidadeMaxDePontosEmTarget;
            set
            {
                cantidadeMaxDePontosEmTarget = value;
                InvalidateDraw();
            }
        }

        protected override IEnumerable<Point2D> PointsToDraw(IReadOnlyList<Point2D> points)
        {
            if (!ReferenceEquals(indexed, points))
            {
                tree = new KdTree<Point2D>(points, point => point);
                indexed = points;
            }
            return tree.Nearest(Center, TargetRadius, CantidadeMaxDePontosEmTarget);
        }
    }
}
