// Stand-in for Tekla Structures' loads and load groups, which the link only names.
namespace Tekla.Structures.Model
{
    public class LoadGroup : ModelObject
    {
    }

    public class LoadPoint : ModelObject
    {
    }

    public class LoadLine : ModelObject
    {
    }

    public class LoadArea : ModelObject
    {
    }

    public class LoadUniform : ModelObject
    {
    }

    public class LoadTemperature : ModelObject
    {
    }
}
