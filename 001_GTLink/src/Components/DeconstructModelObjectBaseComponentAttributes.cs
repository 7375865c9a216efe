/*
 * Canvas attributes for DeconstructModelObjectBaseComponent. A double-click inside the content box
 * makes the owner refresh its model-object input, and a change in selection toggles highlighting
 * of the owner's objects.
 */
using System;
using Grasshopper.GUI.Canvas;

namespace GTLink.Components
{
    public class DeconstructModelObjectBaseComponentAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
    {
        public DeconstructModelObjectBaseComponentAttributes(DeconstructModelObjectBaseComponent owner)
          : base(owner)
        { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e)
        {
            // Clicks outside the content box return Ignore, so other handlers can still respond to
            // them.
            if (ContentBox.Contains(e.CanvasLocation))
            {
                (Owner as DeconstructModelObjectBaseComponent).RefreshModelObjectInput(true);
                return GH_ObjectResponse.Handled;
            }

            return GH_ObjectResponse.Ignore;
        }

        public override bool Selected
        {
            get
            {
                return base.Selected;
            }

            set
            {
                // Highlighting is toggled only when the selection state actually changes, so
                // setting the same value again does not repeat it.
                if (value != Selected)
                {
                    var objComponent = Owner as DeconstructModelObjectBaseComponent;
                    if (value)
                        objComponent.HighlightObjects();
                    else
                        objComponent.UnHighlightObjects();
                }
                base.Selected = value;
            }
        }
    }
}
