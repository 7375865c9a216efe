// Stand-in for Tekla Structures' internal model object types (building hierarchy, spaces, control splines).
// The link only names their types; the stand-in's model never holds any.
using Tekla.Structures.Model;

namespace Tekla.Structures.ModelInternal
{
    public class BuildingHierarchy
    {
        public class Site : ModelObject
        {
        }

        public class Building : ModelObject
        {
        }

        public class Storey : ModelObject
        {
        }
    }

    public class BuildingSpaces
    {
        public class Space : ModelObject
        {
        }
    }

    public class ControlSpline : ModelObject
    {
    }
}
