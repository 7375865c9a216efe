// Stand-in for Tekla Structures' RebarSetAddition: the project only names the type.
namespace Tekla.Structures.Model
{
    public class RebarSetAddition : ModelObject
    {
    }
}
