/*
 * Catalog component whose value is a bolt string. PickFromCatalog resolves the current Value to a
 * bolt item, or to an empty item when none is found. It lets the user pick a standard and size
 * through Catalogs.PickBoltStandardAndSize and stores the choice back as a string via
 * BoltHelper.GetBoltString.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class BoltCatalogComponent : CatalogBaseComponent
    {
        public BoltCatalogComponent() : base(ParamInfos.BoltCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.BoltStandard;

        public override void PickFromCatalog()
        {
            var current = BoltHelper.GetBoltItem(Value) ?? new Tekla.Structures.Catalogs.BoltItem();
            SetValue(BoltHelper.GetBoltString(Catalogs.PickBoltStandardAndSize(current)));
        }

        protected override Bitmap Icon => Properties.Resources.BoltCatalogGray;
    }
}
