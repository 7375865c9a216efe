// Stand-in for Tekla Structures' Weld: a weld between a main and a secondary part. It runs between the two points
// of the secondary part nearest to the main part.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Weld : BaseWeld
    {
        public enum WeldPositionEnum
        {
            WELD_POSITION_PLUS_X = 1,
            WELD_POSITION_MINUS_X,
            WELD_POSITION_PLUS_Y,
            WELD_POSITION_MINUS_Y,
            WELD_POSITION_PLUS_Z,
            WELD_POSITION_MINUS_Z
        }

        public WeldPositionEnum Position { get; set; }

        internal override IList<Point> WeldLine()
        {
            List<Point> main = MainObject?.ExtentPoints().ToList() ?? new List<Point>();
            IEnumerable<Point> secondary = SecondaryObject?.ExtentPoints() ?? Enumerable.Empty<Point>();
            return main.Count == 0 ? new List<Point>()
                : secondary.OrderBy(p => main.Min(q => new Vector(p - q).GetLength())).Take(2).ToList();
        }
    }
}
