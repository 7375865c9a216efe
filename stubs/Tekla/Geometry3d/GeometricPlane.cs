// Stand-in for Tekla Structures' GeometricPlane: a plane by a point and its normal.
namespace Tekla.Structures.Geometry3d
{
    public class GeometricPlane
    {
        public Point Origin { get; set; }
        public Vector Normal { get; set; }

        public GeometricPlane(Point origin, Vector normal)
        {
            Origin = origin;
            Normal = normal;
        }
    }
}
