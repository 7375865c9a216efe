/*
 * Canvas behaviour for model-object components. A double-click on the component body regenerates
 * its objects, and selecting or deselecting it highlights or unhighlights those objects.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using System;
using System.Linq;
using Tekla.Structures.Model;
using GH_IO.Serialization;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    public class CreateModelObjectComponentAttributes : GH_ComponentAttributes
    {
        public CreateModelObjectComponentAttributes(CreateModelObjectComponent owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only double-clicks inside the content box are handled here; any other click returns
            // Ignore so the canvas deals with it as usual.
            if (ContentBox.Contains(e.CanvasLocation))

            {
                (this.Owner as CreateModelObjectComponent).RegenerateObjects();
                return GH_ObjectResponse.Handled;
            }

            return GH_ObjectResponse.Ignore;
        }


        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                // Highlighting runs only when the selection actually changes, and it runs before
                // the base state is updated; the base setter runs either way.
                if (value != Selected)
                {
                    var owner = this.Owner as CreateModelObjectComponent;

                    if (value)
                        owner.HighlightObjects();
                    else
                        owner.UnHighlightObjects();
                }

                base.Selected = value;
            }
        }
    }
}
