/*
 * A catalog component whose value is a profile string: picking opens the profile catalog at the
 * current value and passes the picked result to SetValue.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class ProfileCatalogComponent : CatalogBaseComponent
    {
        public ProfileCatalogComponent() : base(ParamInfos.ProfileCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.Profile;

        public override void PickFromCatalog()
        {
            SetValue(Catalogs.PickProfile(Value));
        }

        protected override Bitmap Icon => Properties.Resources.ProfileCatalogGray;
    }
}
