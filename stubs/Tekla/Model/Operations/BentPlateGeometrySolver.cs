// Stand-in for Tekla Structures' BentPlateGeometrySolver: adds legs to a bent plate's geometry. The stand-in's bent
// plates are their legs side by side, so the bend and its radius are not modelled.
namespace Tekla.Structures.Model.Operations
{
    public class BentPlateGeometrySolver
    {
        public ConnectiveGeometry AddLeg(ConnectiveGeometry geometry, Contour contour) => AddLeg(geometry, contour, 0.0);

        public ConnectiveGeometry AddLeg(ConnectiveGeometry geometry, Contour contour, double radius)
        {
            geometry.Legs.Add(contour);
            return geometry;
        }
    }
}
