// Part of the Tekla Structures stand-in: the plain solids of bolts, welds and bars, square prisms along their lines.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    internal static class Prisms
    {
        /// <summary>The faces (one loop each) of a square prism of the given width around each segment of the polylines.</summary>
        internal static List<List<Point>> Along(IEnumerable<IList<Point>> polylines, double width)
        {
            var faces = new List<List<Point>>();
            foreach (IList<Point> line in polylines)
                for (int i = 0; i + 1 < line.Count; i++)
                {
                    var d = new Vector(line[i + 1] - line[i]);
                    if (d.GetLength() < 1e-9)
                        continue;
                    Vector u = d.Cross(System.Math.Abs(d.Z) > 0.9 * d.GetLength() ? new Vector(0, 1, 0) : new Vector(0, 0, 1));
                    Vector v = d.Cross(u);
                    u.Normalize(width / 2);
                    v.Normalize(width / 2);
                    Point[] a = Square(line[i], u, v), b = Square(line[i + 1], u, v);
                    faces.Add(new List<Point> { a[3], a[2], a[1], a[0] });
                    faces.Add(new List<Point>(b));
                    for (int k = 0; k < 4; k++)
                        faces.Add(new List<Point> { a[k], a[(k + 1) % 4], b[(k + 1) % 4], b[k] });
                }
            return faces;
        }

        private static Point[] Square(Point c, Vector u, Vector v) =>
            new[] { c + u + v, c - u + v, c - u - v, c + u - v };
    }
}
