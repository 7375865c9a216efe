// Stand-in for RhinoCommon's Rhino.Geometry.Collections.MeshVertexList: the vertices of a mesh (kept in double precision).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Collections
{
    public class MeshVertexList : IEnumerable<Point3f>
    {
        internal MeshVertexList() { }

        internal List<Point3d> Points { get; set; } = new List<Point3d>();

        public int Count => Points.Count;
        public Point3f this[int index] => ToFloat(Points[index]);

        internal Point3d Location(int index) => Points[index];

        public void AddVertices(IEnumerable<Point3d> vertices) => Points.AddRange(vertices);

        /// <summary>Moves vertices within distance of an earlier vertex onto it; returns how many moved.</summary>
        public int Align(double distance, IEnumerable<bool> whichVertices)
        {
            var which = whichVertices?.ToList();
            var kept = new List<Point3d>();
            int moved = 0;
            for (int i = 0; i < Points.Count; i++)
            {
                if (which != null && i < which.Count && !which[i]) continue;
                int k = kept.FindIndex(q => q.DistanceTo(Points[i]) <= distance);
                if (k < 0) kept.Add(Points[i]);
                else if (Points[i] != kept[k])
                {
                    Points[i] = kept[k];
                    moved++;
                }
            }
            return moved;
        }

        public IEnumerator<Point3f> GetEnumerator() => Points.Select(ToFloat).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        static Point3f ToFloat(Point3d p) => new Point3f((float)p.X, (float)p.Y, (float)p.Z);
    }
}
