/*
 * Replaces the value list's double-click handling so that a double-click asks the owning
 * AutoValueListComponent to recompute and is reported as handled.
 */
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace GTLink.Components
{
    public class AutoValueListComponentAttributes : GH_ValueListAttributes
    {
        public AutoValueListComponentAttributes(AutoValueListComponent owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            ((AutoValueListComponent)Owner).RecomputeComponent();
            return GH_ObjectResponse.Handled;
        }
    }
}
