/*
 * A catalog component whose value is a shape name: picking opens the shape catalog at the current
 * value and passes the result to SetValue.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class ShapeCatalogComponent : CatalogBaseComponent
    {
        public ShapeCatalogComponent() : base(ParamInfos.ShapeCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.Shape;

        public override void PickFromCatalog()
        {
            SetValue(Catalogs.PickShape(Value));
        }

        protected override Bitmap Icon => Properties.Resources.ShapeCatalogGray;
    }
}
