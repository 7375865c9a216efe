// Stand-in for Tekla Structures' ControlPoint: a construction point.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ControlPoint : ModelObject
    {
        public ControlPoint()
        {
        }

        public ControlPoint(Point point)
        {
            Point = point;
        }

        public Point Point { get; set; } = new Point();

        internal override IEnumerable<Point> ExtentPoints() => new[] { Point };
    }
}
