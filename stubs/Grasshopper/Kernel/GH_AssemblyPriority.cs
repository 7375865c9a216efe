// Stand-in for Grasshopper's GH_AssemblyPriority: code a plug-in runs as it is loaded, before its objects are registered.
namespace Grasshopper.Kernel
{
    public enum GH_LoadingInstruction
    {
        Proceed,
        Abort
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }
}
