// Stand-in for Tekla Structures' SpiralBeam: a beam from its start point to its end point (its turns are not modelled).
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model
{
    public class SpiralBeam : Part
    {
        public Point StartPoint { get; set; } = new Point();
        public Point EndPoint { get; set; } = new Point();

        internal override List<List<Point>> Faces() => PartGeometry.Swept(new[] { StartPoint, EndPoint }, Profile.ProfileString, Position);

        public override CoordinateSystem GetCoordinateSystem()
        {
            PartGeometry.Axes(StartPoint, EndPoint, out Vector x, out Vector y, out Vector z);
            return new CoordinateSystem(new Point(StartPoint), x, y);
        }
    }
}
