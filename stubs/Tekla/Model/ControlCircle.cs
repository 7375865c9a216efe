// Stand-in for Tekla Structures' ControlCircle: a construction circle through three points.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ControlCircle : ModelObject
    {
        public Point Point1 { get; set; } = new Point();
        public Point Point2 { get; set; } = new Point();
        public Point Point3 { get; set; } = new Point();
        public ControlObjectColorEnum Color { get; set; }
        public ControlObjectLineType LineType { get; set; }

        internal override IEnumerable<Point> ExtentPoints() => new[] { Point1, Point2, Point3 };
    }
}
