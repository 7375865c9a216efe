/*
 * On double-click, first runs the base refresh of the model objects, then RecreateTeklaPoints on
 * the owner; the constructor accepts only a TeklaPointParam, so the owner cast holds.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Tekla.Structures.Geometry3d;
using GTLink.Properties;
using GH_IO.Serialization;

namespace GTLink.Types
{
    public class TeklaPointParamAttributes : TeklaModelObjectParamAttributes
    {
        public TeklaPointParamAttributes(TeklaPointParam owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var param = Owner as TeklaPointParam;
            var response = base.RespondToMouseDoubleClick(sender, e);
            param.RecreateTeklaPoints();
            return response;
        }
    }
}
