// Stand-in for Tekla Structures' RebarSplice: the project only names the type.
namespace Tekla.Structures.Model
{
    public class RebarSplice : ModelObject
    {
    }
}
