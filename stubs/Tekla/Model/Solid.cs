// Stand-in for Tekla Structures' Solid (Tekla.Structures.Model): the plain faces of an object's geometry, each face
// its loops (outer first, then holes), each loop its vertices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Solid;

namespace Tekla.Structures.Model
{
    public class Solid
    {
        public enum SolidCreationTypeEnum
        {
            RAW,
            NORMAL,
            FITTED,
            PLANECUTTED,
            HIGH_ACCURACY,
            SMART,
            CYLINDER_AND_PLANAR_SURFACE
        }

        private readonly List<List<List<Point>>> _faces;

        /// <summary>A solid of faces with one loop each.</summary>
        internal Solid(IEnumerable<IEnumerable<Point>> faces)
            : this(faces.Select(f => new[] { f }))
        {
        }

        internal Solid(IEnumerable<IEnumerable<IEnumerable<Point>>> faces)
        {
            _faces = faces.Select(f => f.Select(l => l.Select(p => new Point(p)).ToList()).ToList()).ToList();
        }

        internal IEnumerable<Point> Points => _faces.SelectMany(f => f.SelectMany(l => l));

        public FaceEnumerator GetFaceEnumerator() => new FaceEnumerator(_faces.Select(f => new Face(f)));

        /// <summary>The section of the solid in the plane through the three points: one ArrayList of loops (each an
        /// ArrayList of points), the largest first.</summary>
        public IEnumerator IntersectAllFaces(Point point1, Point point2, Point point3)
        {
            Vector normal = new Vector(point2 - point1).Cross(new Vector(point3 - point1));
            normal.Normalize();
            double Side(Point p) => new Vector(p - point1).Dot(normal);

            var segments = new List<Point[]>();
            // Only the outer loop of each face is cut here, so holes in a face leave no gap in the
            // section; Tekla's Solid cuts the whole face, holes included.
            foreach (List<Point> loop in _faces.Select(f => f[0]))
            {
                var crossings = new List<Point>();
                for (int i = 0; i < loop.Count; i++)
                {
                    Point a = loop[i], b = loop[(i + 1) % loop.Count];
                    double sa = Side(a), sb = Side(b);
                    if (sa == 0 || sa < 0 != sb < 0 && sb != 0)
                        crossings.Add(sa == 0 ? new Point(a) : a + (Point)(new Vector(b - a) * (sa / (sa - sb))));
                }
                if (crossings.Count < 2)
                    continue;
                Vector along = new Vector(crossings.Last() - crossings[0]);
                crossings = crossings.OrderBy(p => new Vector(p - crossings[0]).Dot(along)).ToList();
                for (int i = 0; i + 1 < crossings.Count; i += 2)
                    if (!crossings[i].Equals(crossings[i + 1]))
                        segments.Add(new[] { crossings[i], crossings[i + 1] });
            }

            var loops = new List<List<Point>>();
            while (segments.Count > 0)
            {
                var chain = new List<Point>(segments[0]);
                segments.RemoveAt(0);
                for (int i = segments.FindIndex(s => s[0].Equals(chain.Last()) || s[1].Equals(chain.Last())); i >= 0;
                    i = segments.FindIndex(s => s[0].Equals(chain.Last()) || s[1].Equals(chain.Last())))
                {
                    chain.Add(segments[i][0].Equals(chain.Last()) ? segments[i][1] : segments[i][0]);
                    segments.RemoveAt(i);
                }
                if (chain.Count > 1 && chain[0].Equals(chain.Last()))
                    chain.RemoveAt(chain.Count - 1);
                loops.Add(chain);
            }
            var section = new ArrayList(loops.OrderByDescending(l => Area(l, normal)).Select(l => new ArrayList(l)).ToList());
            return (section.Count > 0 ? new ArrayList { section } : new ArrayList()).GetEnumerator();
        }

        private static double Area(List<Point> loop, Vector normal)
        {
            var sum = new Vector();
            for (int i = 0; i < loop.Count; i++)
                sum += new Vector(loop[i]).Cross(new Vector(loop[(i + 1) % loop.Count]));
            return Math.Abs(sum.Dot(normal)) / 2;
        }
    }
}
