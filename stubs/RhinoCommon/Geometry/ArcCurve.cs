// Stand-in for RhinoCommon's Rhino.Geometry.ArcCurve: an arc or a circle as a curve; the parameter is the angle.
using System;

namespace Rhino.Geometry
{
    public class ArcCurve : Curve
    {
        public ArcCurve(Arc arc) { Arc = arc; }
        public ArcCurve(Circle circle) : this(new Arc(circle.Plane, circle.Radius, new Interval(0, 2 * Math.PI))) { }

        public Arc Arc { get; private set; }

        public override Interval Domain => Arc.AngleDomain;

        public override bool IsClosed => Arc.IsCircle;

        public override Point3d PointAt(double t) => Arc.PointAt(t);

        public override bool Reverse()
        {
            Arc = Arc.Reversed();
            return true;
        }

        public override bool Transform(Transform xform)
        {
            var arc = Arc;
            if (!arc.Transform(xform)) return false;
            Arc = arc;
            return true;
        }

        public override GeometryBase Duplicate() => new ArcCurve(Arc);

        internal override Vector3d Tangent(double t) => Arc.TangentAt(t);
    }
}
