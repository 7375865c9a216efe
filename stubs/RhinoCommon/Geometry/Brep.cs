// Stand-in for RhinoCommon's Rhino.Geometry.Brep: a set of planar faces. Faces meet where they share an edge
// (the same two end points); a brep with no unshared edge is solid. Curved surfaces are kept as their polylines.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public class Brep : GeometryBase
    {
        public BrepFaceList Faces { get; } = new BrepFaceList();

        public bool IsSolid => Faces.Count > 0 && NakedEdgeCount(Faces) == 0;

        public void Append(Brep other)
        {
            foreach (var face in other.Faces.ToList()) Faces.Add((BrepFace)face.Duplicate());
        }

        public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) => CreatePlanarBreps(new[] { inputLoop }, tolerance);

        /// <summary>One face for every outer loop, with the loops inside it as holes; null unless the closed loops lie in one plane.</summary>
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            var loops = inputLoops.Where(c => c != null && c.IsClosed)
                .Select(c => PolygonMath.OpenLoop(c.ApproximateParameters(tolerance).Select(c.PointAt))).Where(l => l.Count > 2).ToList();
            if (loops.Count == 0) return null;
            var plane = new Plane(loops[0][0], PolygonMath.Normal(loops[0]));
            if (plane.ZAxis.IsZero || loops.Any(l => l.Any(p => Math.Abs(plane.ToLocal(p).Z) > tolerance))) return null;
            var depth = loops.Select(l => loops.Count(o => o != l && PolygonMath.Inside(l[0], o, plane))).ToList();
            var breps = new List<Brep>();
            for (int i = 0; i < loops.Count; i++)
            {
                if (depth[i] % 2 != 0) continue;
                var holes = loops.Where((h, j) => depth[j] == depth[i] + 1 && PolygonMath.Inside(h[0], loops[i], plane));
                var brep = new Brep();
                brep.Faces.Add(new BrepFace(new[] { loops[i] }.Concat(holes)));
                breps.Add(brep);
            }
            return breps.ToArray();
        }

        /// <summary>Moves vertices that lie within tolerance of one another together; returns how many edges became shared.</summary>
        public int JoinNakedEdges(double tolerance)
        {
            int before = NakedEdgeCount(Faces);
            Snap(Faces, tolerance);
            return (before - NakedEdgeCount(Faces)) / 2;
        }

        /// <summary>Groups the breps that share edges (after snapping vertices within tolerance) into one brep each.</summary>
        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
        {
            var breps = brepsToJoin.Where(b => b != null).Select(b => (Brep)b.Duplicate()).ToList();
            Snap(breps.SelectMany(b => b.Faces), tolerance);
            var group = Enumerable.Range(0, breps.Count).ToArray();
            var owner = new Dictionary<(Point3d, Point3d), int>();
            for (int i = 0; i < breps.Count; i++)
                foreach (var edge in Edges(breps[i].Faces))
                {
                    if (owner.TryGetValue(edge, out int j)) group[Find(i)] = Find(j);
                    else owner[edge] = i;
                }
            return Enumerable.Range(0, breps.Count).GroupBy(Find).Select(g =>
            {
                var joined = new Brep();
                foreach (var face in g.SelectMany(i => breps[i].Faces)) joined.Faces.Add(face);
                return joined;
            }).ToArray();

            int Find(int i) => group[i] == i ? i : group[i] = Find(group[i]);
        }

        /// <summary>A face for every mesh face (a non-planar quad gives two triangles).</summary>
        public static Brep CreateFromMesh(Mesh mesh, bool trimmedTriangles)
        {
            var brep = new Brep();
            foreach (var f in mesh.Faces)
            {
                var p = (f.IsTriangle ? new[] { f.A, f.B, f.C } : new[] { f.A, f.B, f.C, f.D }).Select(i => mesh.Vertices.Location(i)).ToArray();
                if (p.Length == 4 && Math.Abs(new Plane(p[0], PolygonMath.Normal(p)).ToLocal(p[3]).Z) > Curve.DefaultTolerance)
                {
                    brep.Faces.Add(new BrepFace(new[] { new[] { p[0], p[1], p[2] } }));
                    brep.Faces.Add(new BrepFace(new[] { new[] { p[0], p[2], p[3] } }));
                }
                else brep.Faces.Add(new BrepFace(new[] { p }));
            }
            return brep;
        }

        /// <summary>Cuts holes where the cutter's faces pass through this brep's faces: the brep with the holes, then one
        /// brep a cut-out piece; none when the cutter doesn't pass through.</summary>
        public Brep[] Split(Brep cutter, double intersectionTolerance)
        {
            var cutterLoops = cutter.Faces.Select(f => (IList<Point3d>)f.Loops[0]).ToList();
            var result = (Brep)Duplicate();
            var pieces = new List<Brep>();
            foreach (var face in result.Faces)
            {
                var plane = face.Plane;
                foreach (var loop in PolygonMath.Section(cutterLoops, plane, intersectionTolerance).Where(l => l.All(p => PolygonMath.Inside(p, face.Loops[0], plane))))
                {
                    face.Loops.Add(loop);
                    pieces.Add(new BrepFace(new[] { loop }).ToBrep());
                }
            }
            return pieces.Count == 0 ? new Brep[0] : new[] { result }.Concat(pieces).ToArray();
        }

        public override bool Transform(Transform xform) => Faces.All(f => f.Transform(xform));

        public override GeometryBase Duplicate()
        {
            var copy = new Brep();
            copy.Append(this);
            return copy;
        }

        public override bool IsValidWithLog(out string log)
        {
            log = Faces.Count == 0 ? "The brep has no faces."
                : Faces.Any(f => f.Loops[0].Count < 3 || f.Plane.ZAxis.IsZero) ? "A face has no area." : string.Empty;
            return log.Length == 0;
        }

        internal override IEnumerable<Point3d> ExtentPoints() => Faces.SelectMany(f => f.ExtentPoints());

        static IEnumerable<(Point3d, Point3d)> Edges(IEnumerable<BrepFace> faces) =>
            faces.SelectMany(f => f.Loops).SelectMany(l => l.Select((p, i) => Key(p, l[(i + 1) % l.Count])));

        static int NakedEdgeCount(IEnumerable<BrepFace> faces) => Edges(faces).GroupBy(e => e).Count(g => g.Count() == 1);

        /// <summary>An edge's end points in a fixed order, so that both faces along it give the same key.</summary>
        static (Point3d, Point3d) Key(Point3d a, Point3d b) =>
            (a.X, a.Y, a.Z).CompareTo((b.X, b.Y, b.Z)) <= 0 ? (a, b) : (b, a);

        static void Snap(IEnumerable<BrepFace> faces, double tolerance)
        {
            var kept = new List<Point3d>();
            foreach (var loop in faces.SelectMany(f => f.Loops))
                for (int k = 0; k < loop.Count; k++)
                {
                    int i = kept.FindIndex(q => q.DistanceTo(loop[k]) <= tolerance);
                    if (i >= 0) loop[k] = kept[i];
                    else kept.Add(loop[k]);
                }
        }
    }
}
