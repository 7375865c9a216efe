// Stand-in for Tekla Structures' grid planes and surfaces, which the link only names.
namespace Tekla.Structures.Model
{
    public class GridPlane : ModelObject
    {
    }

    public class GridCylindricalSurface : ModelObject
    {
    }

    public class RadialGrid : ModelObject
    {
    }
}
