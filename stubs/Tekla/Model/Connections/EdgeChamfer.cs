// Stand-in for Tekla Structures' EdgeChamfer: a chamfer along the edge of its father part between two points; the
// two points must lie on one edge of the father part's solid.
using System.Collections.Generic;
using System.Linq;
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

        public override bool Insert() => OnEdge() && base.Insert();

        public override bool Modify() => OnEdge() && base.Modify();

        private bool OnEdge() =>
            ModelStore.Find(Father?.Identifier) is Part part && part.Faces().Any(f => f.Where((p, i) => On(FirstEnd, p, f[(i + 1) % f.Count]) && On(SecondEnd, p, f[(i + 1) % f.Count])).Any());

        /// <summary>Whether the point lies on the segment from a to b (within 0.1 mm).</summary>
        private static bool On(Point point, Point a, Point b)
        {
            Vector ab = new Vector(b - a), ap = new Vector(point - a);
            double t = ab.Dot(ap) / ab.Dot(ab);
            return t >= -1e-9 && t <= 1 + 1e-9 && new Vector(ap - ab * t).GetLength() < 0.1;
        }
    }
}
