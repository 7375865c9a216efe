// Stand-in for Tekla Structures' ContourPoint: a point of a contour with its chamfer.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ContourPoint : Point
    {
        public ContourPoint()
        {
        }

        public ContourPoint(Point point, Chamfer chamfer)
            : base(point)
        {
            Chamfer = chamfer ?? new Chamfer();
        }

        public Chamfer Chamfer { get; set; } = new Chamfer();
    }
}
