// Stand-in for Grasshopper's GH_AddObjectAction: undo of adding an object.
namespace Grasshopper.Kernel.Undo.Actions
{
    public class GH_AddObjectAction : GH_UndoAction
    {
        public GH_AddObjectAction(IGH_DocumentObject obj) { }
    }
}
