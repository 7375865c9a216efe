// Stand-in for Grasshopper's GH_FloatingParamAttributes: the box of a parameter standing on its own.
namespace Grasshopper.Kernel.Attributes
{
    public class GH_FloatingParamAttributes : GH_Attributes<IGH_Param>
    {
        public GH_FloatingParamAttributes(IGH_Param owner) : base(owner) { }
    }
}
