// Stand-in for Tekla Structures' hierarchic objects and their definitions, which the link only names.
namespace Tekla.Structures.Model
{
    public class HierarchicObject : ModelObject
    {
    }

    public class HierarchicDefinition : ModelObject
    {
    }
}
