// Stand-in for Tekla Structures' Tekla.Structures.Geometry3d.Point: a point in millimetres.
using System;

namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        private const double EpsilonSquared = 1e-6;

        public double X;
        public double Y;
        public double Z;

        public Point()
        {
        }

        public Point(double x, double y, double z = 0.0)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(Point point)
            : this(point.X, point.Y, point.Z)
        {
        }

        public void Translate(double x, double y, double z)
        {
            X += x;
            Y += y;
            Z += z;
        }

        public static Point operator +(Point p1, Point p2) => new Point(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);

        public static Point operator -(Point p1, Point p2) => new Point(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);

        /// <summary>Points are equal when they are closer than 1/1000 mm.</summary>
        public override bool Equals(object obj) =>
            obj is Point p && (X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y) + (Z - p.Z) * (Z - p.Z) < EpsilonSquared;

        public static bool operator ==(Point p1, Point p2) => p1 is null ? p2 is null : p1.Equals(p2);

        public static bool operator !=(Point p1, Point p2) => !(p1 == p2);

        public override int GetHashCode() => (Math.Round(X, 2), Math.Round(Y, 2), Math.Round(Z, 2)).GetHashCode();

        public override string ToString() => $"({X:0.###}, {Y:0.###}, {Z:0.###})";
    }
}
