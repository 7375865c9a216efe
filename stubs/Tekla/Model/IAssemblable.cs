// Stand-in for Tekla Structures' IAssemblable: an object that belongs to an assembly.
namespace Tekla.Structures.Model
{
    public interface IAssemblable
    {
        Assembly GetAssembly();
    }
}
