// Stand-in for Tekla Structures' Tekla.Structures.Geometry3d.Matrix: a 4x3 affine transformation (rotation rows 0-2, translation row 3).
namespace Tekla.Structures.Geometry3d
{
    public class Matrix
    {
        private readonly double[,] _m = new double[4, 3];

        public Matrix()
        {
            _m[0, 0] = _m[1, 1] = _m[2, 2] = 1.0;
        }

        public double this[int row, int column]
        {
            get => _m[row, column];
            set => _m[row, column] = value;
        }

        public Point Transform(Point p) => new Point(
            p.X * _m[0, 0] + p.Y * _m[1, 0] + p.Z * _m[2, 0] + _m[3, 0],
            p.X * _m[0, 1] + p.Y * _m[1, 1] + p.Z * _m[2, 1] + _m[3, 1],
            p.X * _m[0, 2] + p.Y * _m[1, 2] + p.Z * _m[2, 2] + _m[3, 2]);
    }
}
