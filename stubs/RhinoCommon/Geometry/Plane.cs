// Stand-in for RhinoCommon's Rhino.Geometry.Plane: an origin with three unit axes at right angles.
using System;

namespace Rhino.Geometry
{
    public struct Plane : IEquatable<Plane>
    {
        /// <summary>A plane through origin with the given normal; the X axis is any direction at right angles to it.</summary>
        public Plane(Point3d origin, Vector3d normal) : this()
        {
            Origin = origin;
            var z = normal;
            if (!z.Unitize()) return;
            var x = Vector3d.Perpendicular(z);
            x.Unitize();
            ZAxis = z;
            XAxis = x;
            YAxis = Vector3d.CrossProduct(z, x);
        }

        /// <summary>A plane with its X axis along xDirection and its Y axis in the plane of both directions.</summary>
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection) : this()
        {
            Origin = origin;
            var x = xDirection;
            var z = Vector3d.CrossProduct(xDirection, yDirection);
            if (!x.Unitize() || !z.Unitize()) return;
            XAxis = x;
            ZAxis = z;
            YAxis = Vector3d.CrossProduct(z, x);
        }

        public Point3d Origin { get; set; }
        public Vector3d XAxis { get; set; }
        public Vector3d YAxis { get; set; }
        public Vector3d ZAxis { get; set; }
        public Vector3d Normal => ZAxis;

        public static Plane WorldXY => new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);

        public bool Transform(Transform xform)
        {
            var origin = xform.Apply(Origin);
            var plane = new Plane(origin, xform.Apply(Origin + XAxis) - origin, xform.Apply(Origin + YAxis) - origin);
            if (plane.ZAxis.IsZero) return false;
            this = plane;
            return true;
        }

        /// <summary>
        /// Internal in this stub, while RhinoCommon's Plane.PointAt is public.
        /// </summary>
        internal Point3d PointAt(double u, double v, double w = 0) => Origin + u * XAxis + v * YAxis + w * ZAxis;

        /// <summary>The coordinates of a point along the plane's axes.</summary>
        internal Point3d ToLocal(Point3d point)
        {
            var d = point - Origin;
            return new Point3d(d * XAxis, d * YAxis, d * ZAxis);
        }

        public static bool operator ==(Plane a, Plane b) =>
            a.Origin == b.Origin && a.XAxis == b.XAxis && a.YAxis == b.YAxis && a.ZAxis == b.ZAxis;
        public static bool operator !=(Plane a, Plane b) => !(a == b);

        public bool Equals(Plane other) => this == other;
        public override bool Equals(object obj) => obj is Plane p && this == p;
        public override int GetHashCode() => Origin.GetHashCode() ^ (ZAxis.GetHashCode() * 397);
        public override string ToString() => $"Origin={Origin} XAxis={XAxis}, YAxis={YAxis}, ZAxis={ZAxis}";
    }
}
