// Stand-in for Grasshopper's GH_UndoUtil: a document's undo server (records are not kept here).
namespace Grasshopper.Kernel.Undo
{
    public class GH_UndoUtil
    {
        public void RecordEvent(GH_UndoRecord record) { }
    }
}
