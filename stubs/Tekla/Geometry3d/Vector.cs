// Stand-in for Tekla Structures' Tekla.Structures.Geometry3d.Vector: a direction or offset, with its vector math.
using System;

namespace Tekla.Structures.Geometry3d
{
    public class Vector : Point
    {
        public Vector()
        {
        }

        public Vector(double x, double y, double z)
            : base(x, y, z)
        {
        }

        public Vector(Point point)
            : base(point)
        {
        }

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>Scales the vector to the given length; returns the new length (0 for a zero vector).</summary>
        public double Normalize(double newLength = 1.0)
        {
            double length = GetLength();
            if (length == 0.0)
                return 0.0;
            X *= newLength / length;
            Y *= newLength / length;
            Z *= newLength / length;
            return GetLength();
        }

        public double Dot(Vector v) => X * v.X + Y * v.Y + Z * v.Z;

        public Vector Cross(Vector v) => Cross(this, v);

        public static Vector Cross(Vector a, Vector b) =>
            new Vector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>The angle to the other vector, in radians (0 to pi).</summary>
        public double GetAngleBetween(Vector v) => Math.Atan2(Cross(v).GetLength(), Dot(v));

        public static Vector operator +(Vector a, Vector b) => new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector operator -(Vector a, Vector b) => new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector operator *(Vector v, double factor) => new Vector(v.X * factor, v.Y * factor, v.Z * factor);

        public static Vector operator *(double factor, Vector v) => v * factor;
    }
}
