/*
 * A catalog component whose value is a rebar string. Picking turns that string into a catalog
 * item, opens the reinforcement catalog at it, and stores the picked item converted back to a
 * string.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class ReinforcementCatalogComponent : CatalogBaseComponent
    {
        public ReinforcementCatalogComponent() : base(ParamInfos.ReinfocementCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.RebarSize;

        public override void PickFromCatalog()
        {
            // A null Value opens the picker with no current item instead of being converted.
            var current = Value != null ? ReinforcementHelper.GetRebarItem(Value) : null;
            SetValue(ReinforcementHelper.GetRebarString(Catalogs.PickReinforcement(current)));
        }

        protected override Bitmap Icon => Properties.Resources.BarGrade_Catalog_open_Gray;
    }
}
