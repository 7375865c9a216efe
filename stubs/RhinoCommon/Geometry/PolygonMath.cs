// Part of the RhinoCommon stand-in: planar polygon helpers its curves, breps and meshes share (internal, not RhinoCommon API).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    internal static class PolygonMath
    {
        /// <summary>The unit normal of a polygon, turning counterclockwise around it (Newell's sum); for a polygon with no area,
        /// the normal through its three most spread points; zero for points on a line.</summary>
        internal static Vector3d Normal(IList<Point3d> points)
        {
            var n = Vector3d.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                Point3d a = points[i], b = points[(i + 1) % points.Count];
                n += new Vector3d((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y));
            }
            var size = points.Count == 0 ? 0 : points.Max(p => p.DistanceTo(points[0]));
            if (n.Length <= 1e-9 * size * size && points.Count > 2)
            {
                var far = points.OrderByDescending(p => p.DistanceTo(points[0])).First();
                var third = points.OrderByDescending(p => DistanceToSegment(p, points[0], far, true)).First();
                n = Vector3d.CrossProduct(far - points[0], third - points[0]);
                if (n.Length <= 1e-9 * size * size) n = Vector3d.Zero;
            }
            n.Unitize();
            return n;
        }

        internal static double DistanceToSegment(Point3d p, Point3d a, Point3d b, bool infinite = false)
        {
            var ab = b - a;
            double length2 = ab * ab;
            double t = length2 == 0 ? 0 : ((p - a) * ab) / length2;
            if (!infinite) t = Math.Max(0, Math.Min(1, t));
            return p.DistanceTo(a + t * ab);
        }

        /// <summary>A closed loop without its repeated end point.</summary>
        internal static List<Point3d> OpenLoop(IEnumerable<Point3d> points)
        {
            var loop = points.ToList();
            if (loop.Count > 1 && loop[0].DistanceTo(loop[loop.Count - 1]) <= 1e-9 * (1 + loop[0].DistanceTo(Point3d.Origin))) loop.RemoveAt(loop.Count - 1);
            return loop;
        }

        /// <summary>Triangles (indices into outer followed by the holes) covering the planar polygon outer less the holes,
        /// turning as outer does: holes are bridged to the outline, then ears are clipped.</summary>
        internal static List<int[]> Triangulate(IList<Point3d> outer, IList<IList<Point3d>> holes)
        {
            var all = outer.Concat(holes.SelectMany(h => h)).ToList();
            var plane = new Plane(outer[0], Normal(outer));
            var p = all.Select(q => plane.ToLocal(q)).ToList();
            double size = all.Max(q => q.DistanceTo(all[0])), eps = 1e-12 * size * size;
            var polygon = Enumerable.Range(0, outer.Count).ToList();
            var rings = new List<List<int>>();
            for (int h = 0, start = outer.Count; h < holes.Count; start += holes[h].Count, h++)
            {
                var ring = Enumerable.Range(start, holes[h].Count).ToList();
                if (Area(ring, p) > 0) ring.Reverse();
                rings.Add(ring);
            }
            foreach (var ring in rings.OrderByDescending(r => r.Max(i => p[i].X)).ToList())
            {
                int m = ring.OrderByDescending(i => p[i].X).First();
                var others = rings.Where(r => r != ring).ToList();
                int best = polygon.Where(v => Visible(p[m], p[v], polygon, ring, others, p))
                    .OrderBy(v => p[v].DistanceTo(p[m])).DefaultIfEmpty(polygon[0]).First();
                int at = polygon.IndexOf(best), from = ring.IndexOf(m);
                var bridge = Enumerable.Range(0, ring.Count + 1).Select(k => ring[(from + k) % ring.Count]).Concat(new[] { best });
                polygon.InsertRange(at + 1, bridge);
                rings.Remove(ring);
            }
            var triangles = new List<int[]>();
            while (polygon.Count > 3)
            {
                int n = polygon.Count, ear = -1;
                for (int i = 0; i < n && ear < 0; i++)
                {
                    int a = polygon[(i + n - 1) % n], b = polygon[i], c = polygon[(i + 1) % n];
                    if (Cross(p[a], p[b], p[c]) > eps && !polygon.Any(v => Distinct(v, a, b, c, p) && InTriangle(p[v], p[a], p[b], p[c], eps))) ear = i;
                }
                if (ear >= 0) triangles.Add(new[] { polygon[(ear + n - 1) % n], polygon[ear], polygon[(ear + 1) % n] });
                else ear = Enumerable.Range(0, n).OrderBy(i => Math.Abs(Cross(p[polygon[(i + n - 1) % n]], p[polygon[i]], p[polygon[(i + 1) % n]]))).First();
                polygon.RemoveAt(ear);
            }
            if (polygon.Count == 3 && Cross(p[polygon[0]], p[polygon[1]], p[polygon[2]]) > eps) triangles.Add(polygon.ToArray());
            return triangles;
        }

        /// <summary>Whether a point lies inside a planar polygon, both seen along the plane's normal.</summary>
        internal static bool Inside(Point3d point, IList<Point3d> polygon, Plane plane)
        {
            var q = plane.ToLocal(point);
            var p = polygon.Select(v => plane.ToLocal(v)).ToList();
            bool inside = false;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
                if ((p[i].Y > q.Y) != (p[j].Y > q.Y) && q.X < p[j].X + (p[i].X - p[j].X) * (q.Y - p[j].Y) / (p[i].Y - p[j].Y)) inside = !inside;
            return inside;
        }

        /// <summary>The closed loops where the polygons (the faces of a solid) cross the plane.</summary>
        internal static List<List<Point3d>> Section(IEnumerable<IList<Point3d>> polygons, Plane plane, double tolerance)
        {
            var segments = new List<Point3d[]>();
            foreach (var polygon in polygons)
            {
                var h = polygon.Select(v => plane.ToLocal(v).Z).ToList();
                var cuts = new List<Point3d>();
                for (int i = 0; i < polygon.Count; i++)
                {
                    int j = (i + 1) % polygon.Count;
                    if ((h[i] > tolerance && h[j] < -tolerance) || (h[i] < -tolerance && h[j] > tolerance))
                        cuts.Add(polygon[i] + h[i] / (h[i] - h[j]) * (polygon[j] - polygon[i]));
                }
                if (cuts.Count < 2) continue;
                var along = cuts[1] - cuts[0];
                cuts = cuts.OrderBy(c => (c - cuts[0]) * along).ToList();
                for (int i = 0; i + 1 < cuts.Count; i += 2) segments.Add(new[] { cuts[i], cuts[i + 1] });
            }
            var loops = new List<List<Point3d>>();
            while (segments.Count > 0)
            {
                var loop = new List<Point3d>(segments[0]);
                segments.RemoveAt(0);
                bool closed = false;
                for (int i = segments.FindIndex(s => Near(s, loop)); i >= 0 && !closed; i = segments.FindIndex(s => Near(s, loop)))
                {
                    var s = segments[i];
                    loop.Add(s[0].DistanceTo(loop[loop.Count - 1]) <= tolerance ? s[1] : s[0]);
                    segments.RemoveAt(i);
                    closed = loop[0].DistanceTo(loop[loop.Count - 1]) <= tolerance;
                }
                loop.RemoveAt(loop.Count - 1);
                if (closed && loop.Count > 2) loops.Add(loop);
            }
            return loops;

            bool Near(Point3d[] s, List<Point3d> loop) =>
                s[0].DistanceTo(loop[loop.Count - 1]) <= tolerance || s[1].DistanceTo(loop[loop.Count - 1]) <= tolerance;
        }

        static double Cross(Point3d a, Point3d b, Point3d c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        static double Area(List<int> ring, List<Point3d> p) =>
            ring.Select((v, k) => Cross(Point3d.Origin, p[v], p[ring[(k + 1) % ring.Count]])).Sum();

        static bool Distinct(int v, int a, int b, int c, List<Point3d> p) => new[] { a, b, c }.All(x => p[x] != p[v]);

        static bool InTriangle(Point3d q, Point3d a, Point3d b, Point3d c, double eps) =>
            Cross(a, b, q) > eps && Cross(b, c, q) > eps && Cross(c, a, q) > eps;

        /// <summary>Whether the segment from m to v crosses no edge of the polygon or of the holes.</summary>
        static bool Visible(Point3d m, Point3d v, List<int> polygon, List<int> ring, List<List<int>> others, List<Point3d> p) =>
            new[] { polygon, ring }.Concat(others).All(r => Enumerable.Range(0, r.Count).All(k =>
            {
                Point3d a = p[r[k]], b = p[r[(k + 1) % r.Count]];
                if (a == m || b == m || a == v || b == v) return true;
                return !(Cross(m, v, a) * Cross(m, v, b) < 0 && Cross(a, b, m) * Cross(a, b, v) < 0);
            }));
    }
}
