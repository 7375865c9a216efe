/*
 * Reads one named property from every Tekla model object passed in and outputs the values as a
 * list in the same order as the objects. The property name is resolved through the catalog to an
 * internal name, a value type and a kind of property. The kind decides whether the value is read
 * as a user-defined attribute, as a report property, or by trying both. A value still missing on a
 * component object is then looked up among its component attributes.
 */
using System;
using System.Collections;
using System.Runtime;
using System.Windows.Forms;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Geometry;
using Tekla.Structures.Model;
using Tekla.Structures.Solid;
using Tekla.Structures.Geometry3d;
using Grasshopper.Kernel.Special;
using Tekla.Structures.Model.Operations;
using Point7 = Tekla.Structures.Geometry3d.Point;
using Vector7 = Tekla.Structures.Geometry3d.Vector;
using ModelObject = Tekla.Structures.Model.ModelObject;
using ModelObjectEnumerator = Tekla.Structures.Model.ModelObjectEnumerator;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using static GTLink.Tools.AttributesIO;

namespace GTLink.Components
{
    [Obsolete("Use GetADoubleProperty, GetAIntProperty which are more efficient.")]
    [ComponentVersion(introduced: "0.1.0", updated: "2.18.0", obsoleteSince: "2.18.0")]
    [GTLinkPublished(published: false)]
    public class GetReportPropertyComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        public GetReportPropertyComponentOBSOLETE()
          : base(ParamInfos.GetReportPropertyComponent)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);
            pManager.AddTextParameter(ParamInfos.PropertyName.Name, ParamInfos.PropertyName.NickName, ParamInfos.PropertyName.Description, GH_ParamAccess.item);
            // The value-type input defaults to 0 and is optional. It only matters for properties
            // whose catalog definition leaves the type undefined.
            pManager.AddParameter(new EnumParam<AttributeValueTypeEnum>(ParamInfos.PropertyValueTypeShort, GH_ParamAccess.item, 0));
            pManager[pManager.ParamCount - 1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ParamInfos.PropertyValue.Name, ParamInfos.PropertyValue.NickName, ParamInfos.PropertyValue.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            string propertyName = null;
            IConvertible attributeValueType_IC = null;

            // Without a property name the component returns before any output is set.
            if (!DA.GetData(ParamInfos.PropertyName.Name, ref propertyName))
            {
                return;
            }
            DA.GetData(ParamInfos.PropertyValueTypeShort.Name, ref attributeValueType_IC);

            ModelObjectPropertyDefinition property = GTLink.Catalog.PropertyHelper.GetPropertyDefinition(propertyName);
            string propertyInternalName = property.Name;
            AttributeValueTypeEnum valueType = property.ValueType;
            // The catalog's value type takes precedence over the input. When the result of
            // converting the input is null, GetValueOrDefault falls back to the enum's zero value.
            if (valueType == AttributeValueTypeEnum.undefined)
            {
                valueType = attributeValueType_IC.ObjectToEnumValue<AttributeValueTypeEnum>().GetValueOrDefault();
            }
            ModelObjectPropertyType propertyType = property.PropertyType;

            List<object> outputs = new List<object>();

            foreach (ModelObject modelObject in objects)
            {
                object obj = null;
                if (propertyType == ModelObjectPropertyType.UserDefinedProperty)
                {
                    obj = modelObject.GetUDAValue(propertyInternalName, valueType);
                }
                else if (propertyType == ModelObjectPropertyType.ReportProperty)
                {
                    obj = modelObject.GetReportPropertyValue(propertyInternalName, valueType);
                }
                else
                {
                    obj = modelObject.GetUDAValue(propertyInternalName, valueType);
                    if (obj == null)
                    {
                        obj = modelObject.GetReportPropertyValue(propertyInternalName, valueType);
                    }
                }
                // This runs after every branch above. Any object that is a BaseComponent and still
                // has no value gets a further lookup among its component attributes.
                if (obj == null && modelObject is BaseComponent bc)
                {
                    obj = bc.GetComponentAttributeValue(propertyInternalName, valueType);
                }
                // Null results are added as well, so output index i always corresponds to input
                // object i.
                outputs.Add(obj);
            }

            DA.SetDataList(ParamInfos.PropertyValue.Name, outputs);
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override System.Drawing.Bitmap Icon => Resources.IconGetReportProperty;

    }
}
