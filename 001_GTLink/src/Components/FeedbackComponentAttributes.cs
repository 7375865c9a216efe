/*
 * Makes a double-click inside the component's body call its owner's GiveFeedback, but only while
 * the feedback button is enabled.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace GTLink.Components
{
    /// <summary>Double-clicking the component gives feedback when its feedback input is enabled.</summary>
    public class FeedbackComponentAttributes : GH_ComponentAttributes
    {
        public FeedbackComponentAttributes(FeedbackComponent owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var owner = (FeedbackComponent)Owner;
            // Returning Ignore outside the body or while the button is disabled leaves the
            // double-click to Grasshopper's usual handling.
            if (ContentBox.Contains(e.CanvasLocation) && owner.FeedbackButtonEnabled)
            {
                owner.GiveFeedback();
                return GH_ObjectResponse.Handled;
            }
            return GH_ObjectResponse.Ignore;
        }
    }
}
