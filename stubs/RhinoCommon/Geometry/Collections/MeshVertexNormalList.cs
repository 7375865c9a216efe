// Stand-in for RhinoCommon's Rhino.Geometry.Collections.MeshVertexNormalList: one normal a mesh vertex.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Collections
{
    public class MeshVertexNormalList : IEnumerable<Vector3f>
    {
        readonly Mesh mesh;

        internal MeshVertexNormalList(Mesh mesh) { this.mesh = mesh; }

        /// <summary>
        /// Normals are kept as double-precision vectors and turned into float only when enumerated,
        /// whereas RhinoCommon's list holds single-precision Vector3f values.
        /// </summary>
        internal List<Vector3d> Normals { get; set; } = new List<Vector3d>();

        public int Count => Normals.Count;

        public bool AddRange(IEnumerable<Vector3f> normals)
        {
            Normals.AddRange(normals.Select(n => new Vector3d(n)));
            return true;
        }

        /// <summary>Each vertex's normal: the unit sum of the (area-weighted) normals of the faces that use it.</summary>
        public bool ComputeNormals()
        {
            var sums = new Vector3d[mesh.Vertices.Count];
            foreach (var face in mesh.Faces)
            {
                var i = face.Indices();
                var p = i.Select(mesh.Vertices.Location).ToArray();
                var n = Vector3d.CrossProduct(p[1] - p[0], p[2] - p[0]) + (p.Length == 4 ? Vector3d.CrossProduct(p[2] - p[0], p[3] - p[0]) : Vector3d.Zero);
                foreach (var k in i) sums[k] += n;
            }
            Normals = sums.Select(n => { n.Unitize(); return n; }).ToList();
            return true;
        }

        public IEnumerator<Vector3f> GetEnumerator() => Normals.Select(n => new Vector3f((float)n.X, (float)n.Y, (float)n.Z)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
