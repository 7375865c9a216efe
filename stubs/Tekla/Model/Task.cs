// Stand-in for Tekla Structures' scheduling tasks, their dependencies and work types, which the link only names.
namespace Tekla.Structures.Model
{
    public class Task : ModelObject
    {
    }

    public class TaskDependency : ModelObject
    {
    }

    public class TaskWorktype : ModelObject
    {
    }
}
