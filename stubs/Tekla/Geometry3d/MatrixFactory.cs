// Stand-in for Tekla Structures' MatrixFactory: builds the transformation matrices between coordinate systems.
using System;

namespace Tekla.Structures.Geometry3d
{
    public static class MatrixFactory
    {
        /// <summary>Global coordinates to the local coordinates of the system (X along AxisX, Z along AxisX x AxisY).</summary>
        public static Matrix ToCoordinateSystem(CoordinateSystem system)
        {
            Axes(system, out Vector x, out Vector y, out Vector z);
            var origin = new Vector(system.Origin);
            var m = new Matrix();
            Vector[] axes = { x, y, z };
            for (int j = 0; j < 3; j++)
            {
                m[0, j] = axes[j].X;
                m[1, j] = axes[j].Y;
                m[2, j] = axes[j].Z;
                m[3, j] = -origin.Dot(axes[j]);
            }
            return m;
        }

        /// <summary>Local coordinates of the system to global coordinates.</summary>
        public static Matrix FromCoordinateSystem(CoordinateSystem system)
        {
            Axes(system, out Vector x, out Vector y, out Vector z);
            var m = new Matrix();
            Vector[] axes = { x, y, z };
            for (int i = 0; i < 3; i++)
            {
                m[i, 0] = axes[i].X;
                m[i, 1] = axes[i].Y;
                m[i, 2] = axes[i].Z;
            }
            m[3, 0] = system.Origin.X;
            m[3, 1] = system.Origin.Y;
            m[3, 2] = system.Origin.Z;
            return m;
        }

        /// <summary>Rotation by the angle (radians) around the axis through the origin.</summary>
        public static Matrix Rotate(double angle, Vector axis)
        {
            var k = new Vector(axis);
            k.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double[,] r =
            {
                { t * k.X * k.X + c, t * k.X * k.Y - s * k.Z, t * k.X * k.Z + s * k.Y },
                { t * k.X * k.Y + s * k.Z, t * k.Y * k.Y + c, t * k.Y * k.Z - s * k.X },
                { t * k.X * k.Z - s * k.Y, t * k.Y * k.Z + s * k.X, t * k.Z * k.Z + c }
            };
            var m = new Matrix();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    m[i, j] = r[j, i];
            return m;
        }

        private static void Axes(CoordinateSystem system, out Vector x, out Vector y, out Vector z)
        {
            x = new Vector(system.AxisX);
            x.Normalize();
            z = x.Cross(system.AxisY);
            z.Normalize();
            y = z.Cross(x);
        }
    }
}
