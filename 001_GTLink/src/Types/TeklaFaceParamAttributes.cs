/*
 * Handles a double-click on the face parameter's canvas attributes by running the inherited
 * double-click handling first, then having the owning parameter recreate its Tekla polylines, and
 * returning the inherited response.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;




namespace GTLink.Types
{
    public class TeklaFaceParamAttributes : TeklaModelObjectParamAttributes
    {
        public TeklaFaceParamAttributes(TeklaFaceParam owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var owner = Owner as TeklaFaceParam;


            var response = base.RespondToMouseDoubleClick(sender, e);

            owner.RecreateTeklaPolylines();

            return response;
        }
    }
}
