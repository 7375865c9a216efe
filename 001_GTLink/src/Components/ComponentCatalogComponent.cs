/*
 * Outputs a Tekla component catalog item, picked from the component catalog, as its catalog
 * string. The current pick is converted back to an item so the picker can open on it, and the new
 * pick is stored through SetValue.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class ComponentCatalogComponent : CatalogBaseComponent
    {
        public ComponentCatalogComponent() : base(ParamInfos.ComponentCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.ComponentItem;

        public override void PickFromCatalog()
        {
            // With nothing picked yet, the catalog opens with no preselected item.
            var current = Value != null ? ComponentHelper.GetComponentItem(Value) : null;
            // SetValue ignores a blank result or one equal to the current value, so cancelling the
            // picker leaves the output as it was.
            SetValue(ComponentHelper.GetComponentItemString(Catalogs.PickComponent(current)));
        }

        protected override Bitmap Icon => Properties.Resources.ComponentCatalogGray;
    }
}
