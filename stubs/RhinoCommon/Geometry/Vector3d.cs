// Stand-in for RhinoCommon's Rhino.Geometry.Vector3d: a direction with a length.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    public struct Vector3d : IEquatable<Vector3d>
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Vector3d vector) : this(vector.X, vector.Y, vector.Z) { }
        public Vector3d(Vector3f vector) : this(vector.X, vector.Y, vector.Z) { }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public bool IsZero => X == 0 && Y == 0 && Z == 0;

        /// <summary>Scales the vector to length 1; false (and unchanged) when it has no length.</summary>
        public bool Unitize()
        {
            double length = Length;
            if (length == 0 || double.IsNaN(length) || double.IsInfinity(length)) return false;
            this = this / length;
            return true;
        }

        public void Transform(Transform xform) { this = xform.Apply(this); }

        public static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
            new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>The angle between two vectors, 0 to pi.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            if (!a.Unitize() || !b.Unitize()) return RhinoMath.UnsetValue;
            double dot = a * b;
            return dot >= 1 ? 0 : dot <= -1 ? Math.PI : Math.Acos(dot);
        }

        /// <summary>The angle from a to b measured counterclockwise around the plane's normal, 0 to 2 pi.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            double angleA = Math.Atan2(a * plane.YAxis, a * plane.XAxis), angleB = Math.Atan2(b * plane.YAxis, b * plane.XAxis);
            if ((a * plane.XAxis == 0 && a * plane.YAxis == 0) || (b * plane.XAxis == 0 && b * plane.YAxis == 0)) return RhinoMath.UnsetValue;
            double angle = angleB - angleA;
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        /// <summary>A vector at right angles to v (the two largest components swapped, one negated).</summary>
        internal static Vector3d Perpendicular(Vector3d v)
        {
            double ax = Math.Abs(v.X), ay = Math.Abs(v.Y), az = Math.Abs(v.Z);
            if (az >= ax && az >= ay) return ax >= ay ? new Vector3d(v.Z, 0, -v.X) : new Vector3d(0, v.Z, -v.Y);
            if (ay >= ax) return az > ax ? new Vector3d(0, v.Z, -v.Y) : new Vector3d(v.Y, -v.X, 0);
            return ay >= az ? new Vector3d(-v.Y, v.X, 0) : new Vector3d(-v.Z, 0, v.X);
        }

        public static Vector3d operator -(Vector3d v) => new Vector3d(-v.X, -v.Y, -v.Z);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d operator *(Vector3d v, double t) => new Vector3d(v.X * t, v.Y * t, v.Z * t);
        public static Vector3d operator *(double t, Vector3d v) => v * t;
        public static Vector3d operator /(Vector3d v, double t) => new Vector3d(v.X / t, v.Y / t, v.Z / t);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public static implicit operator Vector3d(Vector3f v) => new Vector3d(v);

        public bool Equals(Vector3d other) => this == other;
        public override bool Equals(object obj) => obj is Vector3d v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
    }
}
