// Stand-in for Tekla Structures' PolygonNode: a contour of a polygon.
namespace Tekla.Structures.Model
{
    public class PolygonNode
    {
        public Contour Contour { get; set; } = new Contour();
    }
}
