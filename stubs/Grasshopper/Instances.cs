// Stand-in for Grasshopper's Grasshopper.Instances (Grasshopper can't be had here): the application's singletons.
using Grasshopper.Kernel;

namespace Grasshopper
{
    public static class Instances
    {
        public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();
    }
}
