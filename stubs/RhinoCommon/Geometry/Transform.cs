// Stand-in for RhinoCommon's Rhino.Geometry.Transform: a 4x4 matrix acting on points (with translation) and vectors.
using System;

namespace Rhino.Geometry
{
    public struct Transform
    {
        readonly double[] m; // row-major 4x4; null is the zero matrix, as default(Transform) is

        Transform(double[] values) { m = values; }

        internal double this[int row, int column] => m == null ? 0 : m[4 * row + column];

        public static Transform Identity => new Transform(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        public static Transform Translation(Vector3d motion) => Translation(motion.X, motion.Y, motion.Z);

        public static Transform Translation(double dx, double dy, double dz) =>
            new Transform(new double[] { 1, 0, 0, dx, 0, 1, 0, dy, 0, 0, 1, dz, 0, 0, 0, 1 });

        /// <summary>A rotation around the Z axis through center.</summary>
        public static Transform Rotation(double angleRadians, Point3d center) => Rotation(angleRadians, Vector3d.ZAxis, center);

        public static Transform Rotation(double angleRadians, Vector3d axis, Point3d center)
        {
            axis.Unitize();
            double c = Math.Cos(angleRadians), s = Math.Sin(angleRadians), t = 1 - c, x = axis.X, y = axis.Y, z = axis.Z;
            var rotation = new Transform(new double[]
            {
                t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0,
                t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0,
                0, 0, 0, 1
            });
            var toCenter = center - Point3d.Origin;
            return Translation(toCenter) * rotation * Translation(-toCenter);
        }

        /// <summary>The rotation around center that turns startDirection into endDirection.</summary>
        public static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d center)
        {
            if (!startDirection.Unitize() || !endDirection.Unitize()) return Identity;
            var axis = Vector3d.CrossProduct(startDirection, endDirection);
            double sin = axis.Length, cos = startDirection * endDirection;
            if (sin < 1e-12) return cos > 0 ? Identity : Rotation(Math.PI, Vector3d.Perpendicular(startDirection), center);
            return Rotation(Math.Atan2(sin, cos), axis, center);
        }

        /// <summary>Maps coordinates given along plane0's axes to coordinates along plane1's axes.</summary>
        public static Transform ChangeBasis(Plane plane0, Plane plane1) => Inverse(Frame(plane1)) * Frame(plane0);

        /// <summary>Moves geometry lying in plane0 to the same place relative to plane1.</summary>
        public static Transform PlaneToPlane(Plane plane0, Plane plane1) => Frame(plane1) * Inverse(Frame(plane0));

        /// <summary>Projects points along the plane's normal onto the plane.</summary>
        public static Transform PlanarProjection(Plane plane)
        {
            var n = plane.ZAxis;
            n.Unitize();
            double d = (plane.Origin - Point3d.Origin) * n;
            return new Transform(new double[]
            {
                1 - n.X * n.X, -n.X * n.Y, -n.X * n.Z, d * n.X,
                -n.Y * n.X, 1 - n.Y * n.Y, -n.Y * n.Z, d * n.Y,
                -n.Z * n.X, -n.Z * n.Y, 1 - n.Z * n.Z, d * n.Z,
                0, 0, 0, 1
            });
        }

        public static Transform operator *(Transform a, Transform b)
        {
            var values = new double[16];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    for (int k = 0; k < 4; k++) values[4 * r + c] += a[r, k] * b[k, c];
            return new Transform(values);
        }

        internal Point3d Apply(Point3d p)
        {
            double w = this[3, 0] * p.X + this[3, 1] * p.Y + this[3, 2] * p.Z + this[3, 3];
            if (w == 0) w = 1;
            return new Point3d(
                (this[0, 0] * p.X + this[0, 1] * p.Y + this[0, 2] * p.Z + this[0, 3]) / w,
                (this[1, 0] * p.X + this[1, 1] * p.Y + this[1, 2] * p.Z + this[1, 3]) / w,
                (this[2, 0] * p.X + this[2, 1] * p.Y + this[2, 2] * p.Z + this[2, 3]) / w);
        }

        internal Vector3d Apply(Vector3d v) => new Vector3d(
            this[0, 0] * v.X + this[0, 1] * v.Y + this[0, 2] * v.Z,
            this[1, 0] * v.X + this[1, 1] * v.Y + this[1, 2] * v.Z,
            this[2, 0] * v.X + this[2, 1] * v.Y + this[2, 2] * v.Z);

        /// <summary>The matrix whose columns are the plane's axes and origin: plane coordinates to world.</summary>
        static Transform Frame(Plane p) => new Transform(new double[]
        {
            p.XAxis.X, p.YAxis.X, p.ZAxis.X, p.Origin.X,
            p.XAxis.Y, p.YAxis.Y, p.ZAxis.Y, p.Origin.Y,
            p.XAxis.Z, p.YAxis.Z, p.ZAxis.Z, p.Origin.Z,
            0, 0, 0, 1
        });

        /// <summary>The inverse of an affine matrix (linear part inverted by cross products).</summary>
        static Transform Inverse(Transform t)
        {
            var a = new Vector3d(t[0, 0], t[1, 0], t[2, 0]);
            var b = new Vector3d(t[0, 1], t[1, 1], t[2, 1]);
            var c = new Vector3d(t[0, 2], t[1, 2], t[2, 2]);
            var o = new Vector3d(t[0, 3], t[1, 3], t[2, 3]);
            double det = a * Vector3d.CrossProduct(b, c);
            if (det == 0) return new Transform(new double[16]);
            var r0 = Vector3d.CrossProduct(b, c) / det;
            var r1 = Vector3d.CrossProduct(c, a) / det;
            var r2 = Vector3d.CrossProduct(a, b) / det;
            return new Transform(new double[]
            {
                r0.X, r0.Y, r0.Z, -(r0 * o),
                r1.X, r1.Y, r1.Z, -(r1 * o),
                r2.X, r2.Y, r2.Z, -(r2 * o),
                0, 0, 0, 1
            });
        }
    }
}
