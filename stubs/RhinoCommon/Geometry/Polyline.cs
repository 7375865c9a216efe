// Stand-in for RhinoCommon's Rhino.Geometry.Polyline: points joined by straight segments.
using System.Collections.Generic;
using System.Linq;
using Rhino.Collections;

namespace Rhino.Geometry
{
    public class Polyline : Point3dList
    {
        public Polyline() { }
        public Polyline(IEnumerable<Point3d> points) : base(points) { }

        public int SegmentCount => System.Math.Max(0, Count - 1);
        public bool IsClosed => Count > 3 && this[0] == this[Count - 1];
        public double Length => Enumerable.Range(0, SegmentCount).Sum(i => SegmentAt(i).Length);

        public Line SegmentAt(int index) => new Line(this[index], this[index + 1]);

        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreatePolyline(this);
    }
}
