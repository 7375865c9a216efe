// Stand-in for Tekla Structures' RebarStrand: the project only names the type.
namespace Tekla.Structures.Model
{
    public class RebarStrand : BaseRebarGroup
    {
    }
}
