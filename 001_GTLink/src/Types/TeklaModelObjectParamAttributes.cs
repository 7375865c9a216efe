/*
 * Canvas attributes shared by the Tekla model object params. A double-click refreshes the owner's
 * model objects. Selecting or deselecting the param highlights or unhighlights its objects in
 * Tekla.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Plugin;
using GTLink.Tools;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    /// <summary>
    /// Provides a Grasshopper attributes for Tekla object param.
    /// </summary>
    public class TeklaModelObjectParamAttributes : GH_FloatingParamAttributes
    {

        public TeklaModelObjectParamAttributes(TeklaModelObjectParam owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            (Owner as TeklaModelObjectParam).RefreshModelObjects();
            // Returns Handled without calling the base double-click handler.
            return GH_ObjectResponse.Handled;
        }

        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                // The comparison runs before base.Selected is assigned, so a repeated assignment
                // of the same value calls neither HighlightObjects nor UnHighlightObjects.
                if (value != Selected)
                {
                    var param = Owner as TeklaModelObjectParam;
                    if (value)
                    {
                        param.HighlightObjects();
                    }
                    else
                    {
                        param.UnHighlightObjects();
                    }
                }
                base.Selected = value;
            }
        }
    }
}
