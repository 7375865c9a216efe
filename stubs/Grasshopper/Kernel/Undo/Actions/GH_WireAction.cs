// Stand-in for Grasshopper's GH_WireAction: undo of a change to a parameter's wires.
namespace Grasshopper.Kernel.Undo.Actions
{
    public class GH_WireAction : GH_UndoAction
    {
        public GH_WireAction(IGH_Param param) { }
    }
}
