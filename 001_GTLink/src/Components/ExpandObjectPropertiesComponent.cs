/*
 * Turns object property strings into three parallel output lists: names, value types and property
 * types. The input is either a list or a single item, depending on ListInput, which a subclass
 * overrides to get the single-item form. Each string can expand to several definitions through
 * PropertyHelper.GetPropertyDefinitions.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    /// <summary>
    /// Splits object property strings ("name; value type; property type", as the Object Property catalog gives them)
    /// into their name, value type and property type.
    /// </summary>
    public class ExpandObjectPropertiesComponent : TeklaComponentBase
    {
        public ExpandObjectPropertiesComponent() : base(ParamInfos.ExpandObjectPropertiesComponent)
        {
        }

        /// <summary>Whether the input takes a list of property strings.</summary>
        protected virtual bool ListInput => true;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // ListInput is read when the parameters are registered, so an override must return a
            // fixed value.
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.ObjectToExpand, ListInput ? GH_ParamAccess.list : GH_ParamAccess.item, typeof(PropertyCatalogComponent)));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.PropertyName.Name, ParamInfos.PropertyName.NickName, ParamInfos.PropertyName.Description, GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.PropertyValueType.Name, ParamInfos.PropertyValueType.NickName, ParamInfos.PropertyValueType.Description, GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.PropertyType.Name, ParamInfos.PropertyType.NickName, ParamInfos.PropertyType.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var properties = new List<string>();
            if (ListInput)
                DA.GetDataList(ParamInfos.ObjectToExpand.Name, properties);
            else
            {
                string property = null;
                // In item mode, a missing input leaves the list empty, and all three outputs come
                // out empty.
                if (DA.GetData(ParamInfos.ObjectToExpand.Name, ref property))
                    properties.Add(property);
            }

            // Null definitions are dropped before the outputs are written. This keeps the three
            // lists the same length, so index i in each one describes the same property.
            var definitions = properties.SelectMany(p => PropertyHelper.GetPropertyDefinitions(p)).Where(d => d != null).ToList();
            DA.SetDataList(ParamInfos.PropertyName.Name, definitions.Select(d => d.Name));
            DA.SetDataList(ParamInfos.PropertyValueType.Name, definitions.Select(d => d.ValueType.ToString()));
            DA.SetDataList(ParamInfos.PropertyType.Name, definitions.Select(d => d.PropertyType.ToString()));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ExpandPartAttributesGray;
    }
}
