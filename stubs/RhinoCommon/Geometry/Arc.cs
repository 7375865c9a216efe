// Stand-in for RhinoCommon's Rhino.Geometry.Arc: part of a circle, from StartAngle to EndAngle around its plane's Z axis.
using System;

namespace Rhino.Geometry
{
    public struct Arc
    {
        internal Arc(Plane plane, double radius, Interval angles) { Plane = plane; Radius = radius; AngleDomain = angles; }

        /// <summary>The arc that starts at start, passes through interior and ends at end.</summary>
        public Arc(Point3d start, Point3d interior, Point3d end) : this()
        {
            var u = interior - start;
            var v = end - start;
            var w = Vector3d.CrossProduct(u, v);
            double ww = w * w;
            if (ww == 0) return;
            var center = start + ((u * u) * Vector3d.CrossProduct(v, w) + (v * v) * Vector3d.CrossProduct(w, u)) / (2 * ww);
            Plane = new Plane(center, start - center, Vector3d.CrossProduct(w, start - center));
            Radius = (start - center).Length;
            var e = Plane.ToLocal(end);
            double endAngle = Math.Atan2(e.Y, e.X);
            if (endAngle <= 0) endAngle += 2 * Math.PI;
            AngleDomain = new Interval(0, endAngle);
        }

        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Interval AngleDomain { get; set; }
        public double StartAngle => AngleDomain.T0;
        public double EndAngle => AngleDomain.T1;
        public double Angle => AngleDomain.Length;
        public Point3d Center => Plane.Origin;
        public Point3d StartPoint => PointAt(StartAngle);
        public Point3d MidPoint => PointAt(AngleDomain.Mid);
        public Point3d EndPoint => PointAt(EndAngle);
        public bool IsCircle => Math.Abs(Math.Abs(Angle) - 2 * Math.PI) <= 1e-12;

        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));

        public Vector3d TangentAt(double t) => -Math.Sin(t) * Plane.XAxis + Math.Cos(t) * Plane.YAxis;

        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreateArc(Plane, Radius, Radius, AngleDomain);

        public bool Transform(Transform xform)
        {
            var plane = Plane;
            double scale = (xform.Apply(plane.PointAt(1, 0)) - xform.Apply(plane.Origin)).Length;
            if (!plane.Transform(xform)) return false;
            Plane = plane;
            Radius *= scale;
            return true;
        }

        internal Arc Reversed() =>
            new Arc(new Plane(Plane.Origin, Plane.XAxis, -Plane.YAxis), Radius, new Interval(-EndAngle, -StartAngle));
    }
}
