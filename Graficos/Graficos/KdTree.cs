using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Apresentacao.Graficos.Graficos
{
    /// <summary>
    /// A two-dimensional k-d tree over items placed at points, for finding the items nearest to a
    /// point within a distance.
    /// </summary>
    public sealed class KdTree<T>
    {
        private sealed class Node
        {
            public T Item;
            public Point2D Point;
            public Node Left;
            public Node Right;
        }

        private readonly Node root;

        public KdTree(IEnumerable<T> items, Func<T, Point2D> position)
        {
            var entries = items.Select(item => (Item: item, Point: position(item))).ToArray();
            Count = entries.Length;
            root = Build(entries, 0, entries.Length, 0);
        }

        public int Count { get; }

        private static Node Build((T Item, Point2D Point)[] entries, int start, int end, int depth)
        {
            if (start >= end)
                return null;
            bool byX = depth % 2 == 0;
            Array.Sort(entries, start, end - start, Comparer<(T Item, Point2D Point)>.Create((a, b) =>
                byX ? a.Point.X.CompareTo(b.Point.X) : a.Point.Y.CompareTo(b.Point.Y)));
            int median = (start + end) / 2;
            return new Node
            {
                Item = entries[median].Item,
                Point = entries[median].Point,
                Left = Build(entries, start, median, depth + 1),
                Right = Build(entries, median + 1, end, depth + 1)
            };
        }

        /// <summary>
        /// The items within <paramref name="maxDistance"/> of <paramref name="center"/>, nearest first,
        /// at most <paramref name="maxCount"/> of them (a negative count: all).
        /// </summary>
        public IReadOnlyList<T> Nearest(Point2D center, double maxDistance, int maxCount = -1)
        {
            var found = new List<(T Item, double Distance)>();
            Search(root, center, maxDistance * maxDistance, 0, found);
            IEnumerable<T> nearest = found.OrderBy(entry => entry.Distance).Select(entry => entry.Item);
            return (maxCount < 0 ? nearest : nearest.Take(maxCount)).ToList();
        }

        private static void Search(Node node, Point2D center, double maxSquared, int depth, List<(T, double)> found)
        {
            if (node is null)
                return;
            double dx = node.Point.X - center.X, dy = node.Point.Y - center.Y;
            double squared = dx * dx + dy * dy;
            if (squared <= maxSquared)
                found.Add((node.Item, squared));
            double split = depth % 2 == 0 ? dx : dy;
            // The far side can only hold matches when the splitting line is within reach.
            Search(split > 0 ? node.Left : node.Right, center, maxSquared, depth + 1, found);
            if (split * split <= maxSquared)
                Search(split > 0 ? node.Right : node.Left, center, maxSquared, depth + 1, found);
        }
    }
}
