// Stand-in for Tekla Structures' RebarGroup: bars of one or more polygons spread along the group.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class RebarGroup : BaseRebarGroup
    {
        public enum RebarGroupStirrupTypeEnum
        {
            STIRRUP_TYPE_POLYGONAL,
            STIRRUP_TYPE_SPIRAL,
            STIRRUP_TYPE_TAPERED_CURVED,
            SINGLE_POLYGON, // these four named by the link, not among Tekla's documented members
            MULTIPLE_POLYGONS,
            STIRRUP_TYPE_PER_FACE,
            STIRRUP_TYPE_PER_MULTIPLANAR
        }

        public RebarGroupStirrupTypeEnum StirrupType { get; set; }
        public ArrayList Polygons { get; set; } = new ArrayList();

        internal override IEnumerable<IList<Point>> Bars() =>
            Spread(Polygons.OfType<Polygon>().Select(p => p.Points.OfType<Point>().ToList()).ToList());
    }
}
