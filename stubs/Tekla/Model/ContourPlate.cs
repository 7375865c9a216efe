// Stand-in for Tekla Structures' ContourPlate: a plate of its contour and its profile's thickness; a slab when of concrete.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model
{
    public class ContourPlate : Part
    {
        public enum ContourPlateTypeEnum
        {
            PLATE,
            SLAB
        }

        /// <summary>A slab when the plate is of concrete, else a plate.</summary>
        public ContourPlateTypeEnum Type => Regex.IsMatch(Material.MaterialString ?? string.Empty, @"^C\d") ? ContourPlateTypeEnum.SLAB : ContourPlateTypeEnum.PLATE;
        public Contour Contour { get; set; } = new Contour();

        internal override List<List<Point>> Faces() =>
            PartGeometry.Extruded(Contour.ContourPoints.Cast<Point>().ToList(), PartGeometry.Thickness(Profile.ProfileString), Position);

        /// <summary>At the first contour point, X along the first edge, Y in the plate's plane.</summary>
        public override CoordinateSystem GetCoordinateSystem() => InPlane(Contour.ContourPoints.Cast<Point>().ToList()) ?? base.GetCoordinateSystem();

        internal static CoordinateSystem InPlane(List<Point> points)
        {
            if (points.Count < 3)
                return null;
            var x = new Vector(points[1] - points[0]);
            x.Normalize();
            return new CoordinateSystem(new Point(points[0]), x, PartGeometry.Normal(points).Cross(x));
        }
    }
}
