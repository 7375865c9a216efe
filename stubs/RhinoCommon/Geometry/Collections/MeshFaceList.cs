// Stand-in for RhinoCommon's Rhino.Geometry.Collections.MeshFaceList: the faces of a mesh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Collections
{
    public class MeshFaceList : IEnumerable<MeshFace>
    {
        readonly Mesh mesh;

        internal MeshFaceList(Mesh mesh) { this.mesh = mesh; }

        internal List<MeshFace> Faces { get; set; } = new List<MeshFace>();

        public int Count => Faces.Count;
        public MeshFace this[int index] => Faces[index];

        public int AddFace(int vertex1, int vertex2, int vertex3) => AddFace(new MeshFace(vertex1, vertex2, vertex3));
        public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4) => AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4));

        public bool ConvertQuadsToTriangles()
        {
            Faces = Faces.SelectMany(Split).ToList();
            return true;
        }

        /// <summary>Splits the quads whose fourth vertex is off the plane of the other three by more than planarTolerance
        /// (or, when angleToleranceRadians is set, whose halves bend more than it); returns how many were split.</summary>
        public int ConvertNonPlanarQuadsToTriangles(double planarTolerance, double angleToleranceRadians, int splittingMethod)
        {
            int count = Faces.Count(f => f.IsQuad && !IsPlanar(f, planarTolerance, angleToleranceRadians));
            Faces = Faces.SelectMany(f => f.IsQuad && !IsPlanar(f, planarTolerance, angleToleranceRadians) ? Split(f) : new[] { f }).ToList();
            return count;
        }

        public IEnumerator<MeshFace> GetEnumerator() => Faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        int AddFace(MeshFace face)
        {
            Faces.Add(face);
            return Faces.Count - 1;
        }

        bool IsPlanar(MeshFace f, double tolerance, double angle)
        {
            var p = f.Indices().Select(mesh.Vertices.Location).ToArray();
            var n1 = Vector3d.CrossProduct(p[1] - p[0], p[2] - p[0]);
            var n2 = Vector3d.CrossProduct(p[2] - p[0], p[3] - p[0]);
            bool flat = !n1.Unitize() || Math.Abs((p[3] - p[0]) * n1) <= tolerance;
            return flat && (angle <= 0 || !n2.Unitize() || Vector3d.VectorAngle(n1, n2) <= angle);
        }

        /// <summary>A quad as two triangles cut along its shorter diagonal.</summary>
        IEnumerable<MeshFace> Split(MeshFace f)
        {
            if (f.IsTriangle) return new[] { f };
            var v = mesh.Vertices;
            return v.Location(f.A).DistanceTo(v.Location(f.C)) <= v.Location(f.B).DistanceTo(v.Location(f.D))
                ? new[] { new MeshFace(f.A, f.B, f.C), new MeshFace(f.A, f.C, f.D) }
                : new[] { new MeshFace(f.A, f.B, f.D), new MeshFace(f.B, f.C, f.D) };
        }
    }
}
