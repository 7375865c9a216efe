// Stand-in for Tekla Structures' BentPlate: a plate of legs; each leg is its contour extruded by the thickness.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model
{
    public class BentPlate : Part
    {
        public ConnectiveGeometry Geometry { get; set; }

        /// <summary>A bent plate needs its geometry besides a profile.</summary>
        internal override bool Acceptable() => Geometry != null && base.Acceptable();

        internal override List<List<Point>> Faces() =>
            (Geometry?.Legs ?? new List<Contour>()).SelectMany(l => PartGeometry.Extruded(
                l.ContourPoints.Cast<Point>().ToList(), PartGeometry.Thickness(Profile.ProfileString), Position)).ToList();

        public override CoordinateSystem GetCoordinateSystem() =>
            ContourPlate.InPlane(Geometry?.Legs.FirstOrDefault()?.ContourPoints.Cast<Point>().ToList() ?? new List<Point>()) ?? base.GetCoordinateSystem();
    }
}
