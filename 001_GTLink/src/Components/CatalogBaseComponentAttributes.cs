/*
 * Canvas behaviour for a catalog component: a double-click inside the component's content box
 * calls the owner's PickFromCatalog and reports the event handled, while clicks elsewhere return
 * Ignore so other handlers can respond.
 */
namespace GTLink.Components
{
    public class CatalogBaseComponentAttributes : Grasshopper.Kernel.Attributes.GH_ComponentAttributes
    {
        public CatalogBaseComponentAttributes(CatalogBaseComponent owner) : base(owner) { }

        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDoubleClick(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e)
        {
            if (ContentBox.Contains(e.CanvasLocation))
            {
                (Owner as CatalogBaseComponent).PickFromCatalog();
                return Grasshopper.GUI.Canvas.GH_ObjectResponse.Handled;
            }
            else
                return Grasshopper.GUI.Canvas.GH_ObjectResponse.Ignore;
        }
    }
}
