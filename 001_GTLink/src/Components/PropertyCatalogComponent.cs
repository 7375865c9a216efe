/*
 * A catalog component whose value is a text of property definitions. Picking turns the value into
 * definitions, lets the user choose from the catalog and writes the chosen ones back as one
 * string. The output splits the value into one string for each definition.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class PropertyCatalogComponent : CatalogBaseComponent
    {
        public PropertyCatalogComponent() : base(ParamInfos.PropertyCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.PropertyName;

        public override void PickFromCatalog()
        {
            var picked = Catalogs.PickPropertyDefinitions(PropertyHelper.GetPropertyDefinitions(Value));
            // A null or empty pick leaves the value unchanged.
            if (picked != null && picked.Count > 0)
                SetValue(PropertyHelper.GetPropertyString(picked));
        }

        /// <summary>One property string an item.</summary>
        protected override IEnumerable<object> OutputValues => PropertyHelper.GetPropertyDefinitions(Value).Select(d => PropertyHelper.GetPropertyString(d));

        protected override Bitmap Icon => Properties.Resources.ObjectPropertyGray;
    }
}
