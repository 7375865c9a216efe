// Stand-in for Tekla Structures' EdgeChamfer: a chamfer along the edge of its father part between two points.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class EdgeChamfer : Boolean
    {
        public enum ChamferEndTypeEnum
        {
            CUT_TRUE_LENGTH
        }

        public string Name { get; set; } = string.Empty;
        public Chamfer Chamfer { get; set; } = new Chamfer();
        public Point FirstEnd { get; set; } = new Point();
        public Point SecondEnd { get; set; } = new Point();
        public ChamferEndTypeEnum FirstChamferEndType { get; set; }
        public ChamferEndTypeEnum SecondChamferEndType { get; set; }
        public double FirstBevelDimension { get; set; }
        public double SecondBevelDimension { get; set; }

        internal override IEnumerable<Point> ExtentPoints() => new[] { FirstEnd, SecondEnd };
    }
}
