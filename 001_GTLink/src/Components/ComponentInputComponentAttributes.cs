/*
 * Replaces the default double-click of a ComponentInputComponent: a double-click on the body sets
 * the inputs up from the plugin selected in Tekla.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace GTLink.Components
{
    /// <summary>Double-clicking the component sets its inputs up from the plugin selected in Tekla.</summary>
    public class ComponentInputComponentAttributes : GH_ComponentAttributes
    {
        public ComponentInputComponentAttributes(ComponentInputComponent owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only double-clicks inside the content box are handled; clicks on the parameter grips
            // fall through to the default handling.
            if (ContentBox.Contains(e.CanvasLocation))
            {
                ((ComponentInputComponent)Owner).SetupInputsFromSelectedTeklaPlugin();
                return GH_ObjectResponse.Handled;
            }
            return GH_ObjectResponse.Ignore;
        }
    }
}
