// Stand-in for RhinoCommon's Rhino.Geometry.Circle: a full circle around its plane's origin.
using System;

namespace Rhino.Geometry
{
    public struct Circle
    {
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }

        /// <summary>The circle an arc lies on.</summary>
        public Circle(Arc arc) : this(arc.Plane, arc.Radius) { }

        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Point3d Center => Plane.Origin;
        public Vector3d Normal => Plane.ZAxis;

        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));

        public Vector3d TangentAt(double t) => -Math.Sin(t) * Plane.XAxis + Math.Cos(t) * Plane.YAxis;

        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreateArc(Plane, Radius, Radius, new Interval(0, 2 * Math.PI));

        public bool Transform(Transform xform)
        {
            var arc = new Arc(Plane, Radius, new Interval(0, 2 * Math.PI));
            if (!arc.Transform(xform)) return false;
            this = new Circle(arc);
            return true;
        }
    }
}
