// Stand-in for Tekla Structures' Arc: a circular arc by its start, end and middle points.
using System;

namespace Tekla.Structures.Geometry3d
{
    public class Arc : ICurve
    {
        public Point StartPoint { get; }
        public Point EndPoint { get; }
        public Point ArcMiddlePoint { get; }

        public Arc(Point startPoint, Point endPoint, Point arcMiddlePoint)
        {
            StartPoint = new Point(startPoint);
            EndPoint = new Point(endPoint);
            ArcMiddlePoint = new Point(arcMiddlePoint);
        }

        /// <summary>The arc around the centre from the start point, turning by the angle (radians) around the normal.</summary>
        public Arc(Point centerPoint, Point startPoint, Vector normal, double angle)
        {
            var radial = new Vector(startPoint - centerPoint);
            Point At(double a)
            {
                Matrix rotation = MatrixFactory.Rotate(a, normal);
                return rotation.Transform(radial) + centerPoint;
            }
            StartPoint = new Point(startPoint);
            ArcMiddlePoint = At(angle / 2);
            EndPoint = At(angle);
        }
    }
}
