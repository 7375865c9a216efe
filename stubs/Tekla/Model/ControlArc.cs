// Stand-in for Tekla Structures' ControlArc: a construction arc.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ControlArc : ModelObject
    {
        public Arc Geometry { get; set; }
        public ControlObjectColorEnum Color { get; set; }
        public ControlObjectLineType LineType { get; set; }

        internal override IEnumerable<Point> ExtentPoints() =>
            Geometry == null ? new Point[0] : new[] { Geometry.StartPoint, Geometry.ArcMiddlePoint, Geometry.EndPoint };
    }
}
