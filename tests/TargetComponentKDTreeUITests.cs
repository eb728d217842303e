/*
 * Checks that the k-d tree target draws only positions inside its outer circle and, when limited,
 * only the nearest of them, and that KdTree.Nearest matches a sorted brute-force search. Positions
 * come from TargetComponentUITests.At and are checked with its Dot.
 */
using Solribex.Apresentacao.Graficos.Graficos;
using Solribex.Apresentacao.Graficos.Maui;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using static Solribex.Apresentacao.Graficos.Tests.Painter;
using static Solribex.Apresentacao.Graficos.Tests.TargetComponentUITests;

namespace Solribex.Apresentacao.Graficos.Tests;

public class TargetComponentKDTreeUITests
{
    [Fact]
    public void DrawsOnlyPositionsWithinTheRadiusAndAtMostTheNearest()
    {
        // 5 circles: 5 m from the centre (the mean, here 0) to the edge, 20 pixels a metre.
        var target = Sized(new TargetComponentKDTreeUI { PointRadius = 4 });
        int repaints = 0;
        target.SurfaceInvalidated += (_, _) => repaints++;
        foreach (var (north, east) in new[] { (0.0, 1.0), (0.0, -1.0), (2.5, 0.0), (-2.5, 0.0), (4.0, 4.0), (-4.0, -4.0) })
            target.PositionsToDrawList.Add(At(north, east));
        // Adding to PositionsToDrawList raises repaints without any other call.
        Assert.True(repaints > 0);
        using (var all = Paint(target))
            Assert.True(Dot(all, 120, 100) && Dot(all, 100, 50) && !Dot(all, 180, 20));

        target.CantidadeDePontosEmTarget = 2;
        using var nearest = Paint(target);
        // With a count of 2 only the two positions 1 m away are kept, not the two at 2.5 m.
        Assert.True(Dot(nearest, 120, 100) && Dot(nearest, 80, 100) && !Dot(nearest, 100, 50) && !Dot(nearest, 100, 150));

        // 10 circles: fully zoomed out, 10 m to the edge.
        target.NumberOfCircles = 10;
        using var tenCircles = Paint(target);
        // At 10 pixels a metre the point 1 m east moves to x 110.
        Assert.True(Dot(tenCircles, 110, 100));
    }

    [Fact]
    public void KdTreeNearestAgreesWithBruteForce()
    {
        var random = new Random(7);
        // A fixed seed of 7 gives the same 300 points on every run.
        var points = Enumerable.Range(0, 300).Select(_ => new Point2D(random.NextDouble() * 100, random.NextDouble() * 100)).ToList();
        var tree = new KdTree<Point2D>(points, point => point);
        var center = new Point2D(40, 60);
        double Distance(Point2D point) => Math.Sqrt((point.X - center.X) * (point.X - center.X) + (point.Y - center.Y) * (point.Y - center.Y));
        var expected = points.Where(point => Distance(point) <= 20).OrderBy(Distance).ToList();
        // Nearest with a radius returns the points within 20 units in order of distance; a count
        // keeps the first five of that order.
        Assert.Equal(expected, tree.Nearest(center, 20));
        Assert.Equal(expected.Take(5), tree.Nearest(center, 20, 5));
    }
}
