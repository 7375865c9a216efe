/*
 * A catalog component whose value is a material name: picking opens the material catalog at the
 * current value and passes the picked result to SetValue.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class MaterialCatalogComponent : CatalogBaseComponent
    {
        public MaterialCatalogComponent() : base(ParamInfos.MaterialCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.Material;

        public override void PickFromCatalog()
        {
            SetValue(Catalogs.PickMaterial(Value));
        }

        protected override Bitmap Icon => Properties.Resources.MaterialCatalogGray;
    }
}
