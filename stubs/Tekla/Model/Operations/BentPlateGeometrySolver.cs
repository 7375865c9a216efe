// Stand-in for Tekla Structures' BentPlateGeometrySolver: adds legs to a bent plate's geometry, each with the radius
// of its bend. The stand-in's bent plates are their legs side by side, so the bend itself is not modelled. A leg that
// shares no edge with the legs before it can't be bent to them: the result is null.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model.Operations
{
    public class BentPlateGeometrySolver
    {
        public ConnectiveGeometry AddLeg(ConnectiveGeometry geometry, Contour contour) => AddLeg(geometry, contour, 0.0);

        public ConnectiveGeometry AddLeg(ConnectiveGeometry geometry, Contour contour, double radius)
        {
            if (geometry == null || !geometry.Legs.Any(l => Edges(l).Any(e => Edges(contour).Any(o => Same(e, o)))))
                return null;
            geometry.Legs.Add(contour);
            geometry.Radii.Add(radius);
            return geometry;
        }

        private static IEnumerable<Point[]> Edges(Contour contour)
        {
            List<Point> points = contour.ContourPoints.Cast<Point>().ToList();
            return points.Select((p, i) => new[] { p, points[(i + 1) % points.Count] });
        }

        private static bool Same(Point[] a, Point[] b) =>
            a[0].Equals(b[0]) && a[1].Equals(b[1]) || a[0].Equals(b[1]) && a[1].Equals(b[0]);
    }
}
