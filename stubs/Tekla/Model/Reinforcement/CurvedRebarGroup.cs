// Stand-in for Tekla Structures' CurvedRebarGroup: bars of one polygon spread along the group.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class CurvedRebarGroup : BaseRebarGroup
    {
        public Polygon Polygon { get; set; } = new Polygon();

        internal override IEnumerable<IList<Point>> Bars() => Spread(new List<List<Point>> { Polygon.Points.OfType<Point>().ToList() });
    }
}
