// Stand-in for RhinoCommon's Rhino.Geometry.Mesh: vertices, triangle and quad faces, and vertex normals. Vertices at the
// same place count as one where faces meet (for IsClosed and UnifyNormals). Planar polygons are triangulated by ear clipping.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public class Mesh : GeometryBase
    {
        public Mesh()
        {
            Faces = new MeshFaceList(this);
            Normals = new MeshVertexNormalList(this);
        }

        public MeshVertexList Vertices { get; } = new MeshVertexList();
        public MeshFaceList Faces { get; }
        public MeshVertexNormalList Normals { get; }

        /// <summary>True when every edge is shared by at least two faces.</summary>
        public bool IsClosed => Faces.Count > 0 && Edges().GroupBy(e => (Math.Min(e.Item1, e.Item2), Math.Max(e.Item1, e.Item2))).All(g => g.Count() >= 2);

        public void Append(Mesh other)
        {
            bool withNormals = Normals.Count == Vertices.Count && other.Normals.Count == other.Vertices.Count;
            int offset = Vertices.Count;
            Vertices.AddVertices(other.Vertices.Points);
            Faces.Faces.AddRange(other.Faces.Select(f => new MeshFace(f.A + offset, f.B + offset, f.C + offset, f.D + offset)));
            if (withNormals) Normals.Normals.AddRange(other.Normals.Normals);
            else Normals.Normals.Clear();
        }

        public void Append(IEnumerable<Mesh> meshes)
        {
            foreach (var mesh in meshes) Append(mesh);
        }

        /// <summary>Turns faces so that faces meeting at an edge run along it in opposite directions; returns how many turned.</summary>
        public int UnifyNormals()
        {
            var weld = Welded();
            var faces = Faces.Faces;
            var byEdge = new Dictionary<(int, int), List<int>>();
            for (int f = 0; f < faces.Count; f++)
                foreach (var (u, v) in FaceEdges(faces[f], weld))
                {
                    var key = (Math.Min(u, v), Math.Max(u, v));
                    if (!byEdge.TryGetValue(key, out var list)) byEdge[key] = list = new List<int>();
                    list.Add(f);
                }
            var flip = new bool[faces.Count];
            var seen = new bool[faces.Count];
            for (int seed = 0; seed < faces.Count; seed++)
            {
                if (seen[seed]) continue;
                seen[seed] = true;
                var queue = new Queue<int>(new[] { seed });
                while (queue.Count > 0)
                {
                    int f = queue.Dequeue();
                    foreach (var (a, b) in FaceEdges(faces[f], weld))
                    {
                        var (u, v) = flip[f] ? (b, a) : (a, b);
                        foreach (int g in byEdge[(Math.Min(u, v), Math.Max(u, v))].Where(g => !seen[g]))
                        {
                            seen[g] = true;
                            flip[g] = FaceEdges(faces[g], weld).Contains((u, v));
                            queue.Enqueue(g);
                        }
                    }
                }
            }
            for (int f = 0; f < faces.Count; f++)
                if (flip[f]) faces[f] = faces[f].IsTriangle ? new MeshFace(faces[f].A, faces[f].C, faces[f].B) : new MeshFace(faces[f].A, faces[f].D, faces[f].C, faces[f].B);
            if (flip.Any(f => f) && Normals.Count > 0) Normals.ComputeNormals();
            return flip.Count(f => f);
        }

        /// <summary>The planar polygon outerBoundary less the inner boundary curves, triangulated; null when it gives no face.</summary>
        public static Mesh CreatePatch(Polyline outerBoundary, double angleToleranceRadians, Surface pullbackSurface, IEnumerable<Curve> innerBoundaryCurves,
            IEnumerable<Curve> innerBothSideCurves, IEnumerable<Point3d> innerPoints, bool trimback, int divisions)
        {
            if (outerBoundary == null) throw new ArgumentNullException(nameof(outerBoundary));
            var holes = (innerBoundaryCurves ?? Enumerable.Empty<Curve>())
                .Select(c => (IList<Point3d>)PolygonMath.OpenLoop(c.ApproximateParameters(Curve.DefaultTolerance).Select(c.PointAt))).ToList();
            return FromPolygon(PolygonMath.OpenLoop(outerBoundary), holes);
        }

        public static Mesh CreateFromClosedPolyline(Polyline polyline) =>
            polyline.IsClosed ? FromPolygon(PolygonMath.OpenLoop(polyline), new List<IList<Point3d>>()) : null;

        /// <summary>One mesh a face; the faces are planar, so the meshing parameters change nothing.</summary>
        public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters) =>
            brep.Faces.Select(f => FromPolygon(f.Loops[0], f.Loops.Skip(1).Cast<IList<Point3d>>().ToList())).Where(m => m != null).ToArray();

        /// <summary>One quad a side (the counts of faces along the sides are not used), with four vertices of its own each.</summary>
        public static Mesh CreateFromBox(Box box, int xCount, int yCount, int zCount)
        {
            var c = box.GetCorners();
            var mesh = new Mesh();
            foreach (var side in new[] { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } })
            {
                int n = mesh.Vertices.Count;
                mesh.Vertices.AddVertices(side.Select(i => c[i]));
                mesh.Faces.AddFace(n, n + 1, n + 2, n + 3);
            }
            mesh.Normals.ComputeNormals();
            return mesh;
        }

        /// <summary>SubD objects can't be made in this stand-in, so there is nothing to mesh.</summary>
        public static Mesh CreateFromSubD(GeometryBase subd, int displayDensity) => null;

        public Mesh DuplicateMesh()
        {
            var copy = new Mesh();
            copy.Append(this);
            return copy;
        }

        /// <summary>The stand-in doesn't decimate: true when the mesh already has no more than desiredPolygonCount faces.</summary>
        public bool Reduce(int desiredPolygonCount, bool allowDistortion, int accuracy, bool normalizeSize) => Faces.Count <= desiredPolygonCount;

        /// <summary>Splits a planar mesh where the splitter's faces pass through it: the mesh with holes, then one mesh a
        /// cut-out piece; none when the splitter doesn't pass through.</summary>
        public Mesh[] Split(Mesh mesh)
        {
            var boundary = Boundary();
            if (boundary.Count < 3) return new Mesh[0];
            var plane = new Plane(boundary[0], PolygonMath.Normal(boundary));
            if (Vertices.Points.Any(p => Math.Abs(plane.ToLocal(p).Z) > Curve.DefaultTolerance)) return new Mesh[0];
            var splitter = mesh.Faces.Select(f => (IList<Point3d>)f.Indices().Select(mesh.Vertices.Location).ToList());
            var holes = PolygonMath.Section(splitter, plane, Curve.DefaultTolerance).Where(l => l.All(p => PolygonMath.Inside(p, boundary, plane)))
                .Cast<IList<Point3d>>().ToList();
            if (holes.Count == 0) return new Mesh[0];
            return new[] { FromPolygon(boundary, holes) }.Concat(holes.Select(h => FromPolygon(h.ToList(), new List<IList<Point3d>>()))).ToArray();
        }

        public override bool Transform(Transform xform)
        {
            Vertices.Points = Vertices.Points.Select(p => xform.Apply(p)).ToList();
            Normals.Normals = Normals.Normals.Select(n => { n = xform.Apply(n); n.Unitize(); return n; }).ToList();
            return true;
        }

        public override GeometryBase Duplicate() => DuplicateMesh();

        public override bool IsValidWithLog(out string log)
        {
            log = Vertices.Count == 0 || Faces.Count == 0 ? "The mesh has no faces."
                : Faces.Any(f => f.Indices().Any(i => i < 0 || i >= Vertices.Count)) ? "A face refers to a vertex that isn't there."
                : Faces.Any(f => f.Indices().Distinct().Count() < f.Indices().Length) ? "A face uses the same vertex twice."
                : Normals.Count != 0 && Normals.Count != Vertices.Count ? "The mesh has a different number of normals and vertices."
                : string.Empty;
            return log.Length == 0;
        }

        internal override IEnumerable<Point3d> ExtentPoints() => Vertices.Points;

        static Mesh FromPolygon(List<Point3d> outer, IList<IList<Point3d>> holes)
        {
            if (outer.Count < 3) return null;
            var mesh = new Mesh();
            mesh.Vertices.AddVertices(outer.Concat(holes.SelectMany(h => h)));
            foreach (var t in PolygonMath.Triangulate(outer, holes)) mesh.Faces.AddFace(t[0], t[1], t[2]);
            mesh.Normals.ComputeNormals();
            return mesh.Faces.Count > 0 ? mesh : null;
        }

        /// <summary>For each vertex, the first vertex at the same place.</summary>
        int[] Welded()
        {
            var first = new Dictionary<Point3d, int>();
            return Vertices.Points.Select((p, i) => first.TryGetValue(p, out int j) ? j : first[p] = i).ToArray();
        }

        static IEnumerable<(int, int)> FaceEdges(MeshFace face, int[] weld)
        {
            var i = face.Indices();
            return i.Select((v, k) => (weld[v], weld[i[(k + 1) % i.Length]]));
        }

        IEnumerable<(int, int)> Edges()
        {
            var weld = Welded();
            return Faces.SelectMany(f => FaceEdges(f, weld));
        }

        /// <summary>The longest loop of edges used by one face only, as points.</summary>
        List<Point3d> Boundary()
        {
            var edges = Edges().ToList();
            var uses = edges.GroupBy(e => (Math.Min(e.Item1, e.Item2), Math.Max(e.Item1, e.Item2))).ToDictionary(g => g.Key, g => g.Count());
            var next = new Dictionary<int, int>();
            foreach (var (u, v) in edges)
                if (uses[(Math.Min(u, v), Math.Max(u, v))] == 1) next[u] = v;
            var best = new List<int>();
            var seen = new HashSet<int>();
            foreach (int start in next.Keys)
            {
                var loop = new List<int>();
                for (int v = start; seen.Add(v) && next.ContainsKey(v); v = next[v]) loop.Add(v);
                if (loop.Count > best.Count) best = loop;
            }
            return best.Select(Vertices.Location).ToList();
        }
    }
}
