// Stand-in for Tekla Structures' ControlPolycurve: a construction polycurve.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ControlPolycurve : ModelObject
    {
        public ControlPolycurve()
        {
        }

        public ControlPolycurve(Polycurve geometry)
        {
            Geometry = geometry;
        }

        public Polycurve Geometry { get; set; }
        public ControlObjectColorEnum Color { get; set; }
        public ControlObjectLineType LineType { get; set; }

        internal override IEnumerable<Point> ExtentPoints() => Geometry?.SelectMany(s => new[] { s.StartPoint, s.EndPoint }) ?? Enumerable.Empty<Point>();
    }
}
