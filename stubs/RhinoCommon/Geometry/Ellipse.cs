// Stand-in for RhinoCommon's Rhino.Geometry.Ellipse: radii along its plane's X and Y axes.
using System;

namespace Rhino.Geometry
{
    public struct Ellipse
    {
        public Ellipse(Plane plane, double radius1, double radius2) { Plane = plane; Radius1 = radius1; Radius2 = radius2; }

        public Plane Plane { get; set; }
        public double Radius1 { get; set; }
        public double Radius2 { get; set; }

        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreateArc(Plane, Radius1, Radius2, new Interval(0, 2 * Math.PI));
    }
}
