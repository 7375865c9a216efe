// Stand-in for Tekla Structures' PolygonWeld: a weld along a polygon.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class PolygonWeld : BaseWeld
    {
        public Polygon Polygon { get; set; } = new Polygon();

        internal override IList<Point> WeldLine() => Polygon.Points.OfType<Point>().ToList();
    }
}
