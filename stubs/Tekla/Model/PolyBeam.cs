// Stand-in for Tekla Structures' PolyBeam: a part along the polyline of its contour points.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model
{
    public class PolyBeam : Part
    {
        /// <summary>
        /// This stub's enum has no members, unlike Tekla's, which names kinds of poly beam; here
        /// Type can only hold its default of zero.
        /// </summary>
        public enum PolyBeamTypeEnum
        {
        }

        public PolyBeamTypeEnum Type { get; set; }
        public Contour Contour { get; set; } = new Contour();

        internal override List<List<Point>> Faces() =>
            PartGeometry.Swept(Contour.ContourPoints.Cast<Point>().ToList(), Profile.ProfileString, Position);

        public override CoordinateSystem GetCoordinateSystem()
        {
            List<Point> points = Contour.ContourPoints.Cast<Point>().ToList();
            if (points.Count < 2)
                return base.GetCoordinateSystem();
            PartGeometry.Axes(points[0], points[1], out Vector x, out Vector y, out Vector z);
            return new CoordinateSystem(new Point(points[0]), x, y);
        }
    }
}
