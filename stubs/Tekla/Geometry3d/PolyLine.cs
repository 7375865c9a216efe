// Stand-in for Tekla Structures' PolyLine: a list of points.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Geometry3d
{
    public class PolyLine
    {
        public ArrayList Points { get; set; }

        public PolyLine(IEnumerable<Point> points)
        {
            Points = new ArrayList(points.ToList());
        }
    }
}
