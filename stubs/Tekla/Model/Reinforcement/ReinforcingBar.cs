// Stand-in for the name Tekla.Structures.Model.ReinforcingBar: the project only names it in a using alias.
namespace Tekla.Structures.Model
{
    public class ReinforcingBar
    {
    }
}
