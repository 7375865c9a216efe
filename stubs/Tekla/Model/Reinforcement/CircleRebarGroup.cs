// Stand-in for Tekla Structures' CircleRebarGroup: bars of one polygon spread along the group.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class CircleRebarGroup : BaseRebarGroup
    {
        public enum CircleRebarGroupStirrupTypeEnum
        {
            SINGLE_POLYGON,
            MULTIPLE_POLYGONS
        }

        public CircleRebarGroupStirrupTypeEnum StirrupType { get; set; }
        public Polygon Polygon { get; set; } = new Polygon();

        internal override IEnumerable<IList<Point>> Bars() => Spread(new List<List<Point>> { Polygon.Points.OfType<Point>().ToList() });
    }
}
