// Stand-in for Grasshopper's GH_ValueListAttributes: the canvas box of a value list.
namespace Grasshopper.Kernel.Special
{
    public class GH_ValueListAttributes : GH_Attributes<GH_ValueList>
    {
        public GH_ValueListAttributes(GH_ValueList owner) : base(owner) { }
    }
}
