// Replacement for the fluid plug-in's common library (BrireTix.Common): its k-d tree, written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace BrireTix.Common.Collections
{
    /// <summary>
    /// A balanced k-d tree over a fixed set of points, split on their first k axes. Each range of the index
    /// array is sorted on its axis and its middle element is the node, so the tree needs no node objects.
    /// </summary>
    public class KdTree
    {
        readonly int k;
        readonly Vector3[] points;
        readonly int[] order;

        KdTree(int k, Vector3[] points)
        {
            this.k = Mathf.Clamp(k, 1, 3);
            this.points = points;
            order = new int[points.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Build(0, order.Length, 0);
        }

        public static KdTree MakeFromPoints(int k, Vector3[] points)
        {
            return new KdTree(k, points);
        }

        void Build(int lo, int hi, int depth)
        {
            if (hi - lo < 2) return;
            int axis = depth % k;
            System.Array.Sort(order, lo, hi - lo, Comparer<int>.Create((a, b) => points[a][axis].CompareTo(points[b][axis])));
            int mid = (lo + hi) / 2;
            Build(lo, mid, depth + 1);
            Build(mid + 1, hi, depth + 1);
        }

        /// <summary>Indexes of the points within radius of center (distance on all three axes).</summary>
        public List<int> FindNeighbors(Vector3 center, float radius)
        {
            List<int> found = new List<int>();
            Search(0, order.Length, 0, center, radius, found);
            return found;
        }

        void Search(int lo, int hi, int depth, Vector3 center, float radius, List<int> found)
        {
            if (lo >= hi) return;
            int mid = (lo + hi) / 2;
            Vector3 p = points[order[mid]];
            if ((p - center).sqrMagnitude <= radius * radius) found.Add(order[mid]);
            float d = center[depth % k] - p[depth % k];
            if (d <= radius) Search(lo, mid, depth + 1, center, radius, found);
            if (d >= -radius) Search(mid + 1, hi, depth + 1, center, radius, found);
        }
    }
}
