/*
 * Reads one named property from each incoming Tekla model object and outputs the values in input
 * order. The property catalog definition for the name supplies the value type and the property
 * kind (report property or UDA). The user's type inputs are used only where the definition leaves
 * these undefined. When the kind is neither, a report property is tried first and then a UDA. For
 * components, a component attribute is tried as a last resort unless the kind is ReportProperty.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Tekla.Structures.Model;
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;
using GTLink.Catalog;
using static GTLink.Tools.AttributesIO;

namespace GTLink.Components
{
    public class GetReportPropertyComponent : DeconstructModelObjectBaseComponent
    {
        public GetReportPropertyComponent()
          : base(ParamInfos.GetReportPropertyComponent)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);
            // Double-clicking this string input is tied to PropertyCatalogComponent.
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.PropertyName, componentType: typeof(PropertyCatalogComponent)));
            pManager.AddParameter(new EnumParam<ModelObjectPropertyType>(ParamInfos.PropertyType, GH_ParamAccess.item, ModelObjectPropertyType.Default));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new EnumParam<AttributeValueTypeEnum>(ParamInfos.PropertyValueType, GH_ParamAccess.item, AttributeValueTypeEnum.Default));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ParamInfos.PropertyValue.Name, ParamInfos.PropertyValue.NickName, ParamInfos.PropertyValue.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            string propertyName = null;
            // Without a property name nothing is output for this solve.
            if (!DA.GetData(ParamInfos.PropertyName.Name, ref propertyName))
            {
                return;
            }

            IConvertible providedPropertyType = null;
            DA.GetData(ParamInfos.PropertyType.Name, ref providedPropertyType);

            IConvertible providedValueType = null;
            DA.GetData(ParamInfos.PropertyValueType.Name, ref providedValueType);

            ModelObjectPropertyDefinition propertyDefinition = PropertyHelper.GetPropertyDefinition(propertyName);

            string name = propertyDefinition.Name;

            AttributeValueTypeEnum valueType = propertyDefinition.ValueType;
            // The catalog definition wins. The provided value type applies only when the
            // definition's type is undefined, and the enum default is used if that input cannot be
            // converted.
            valueType = valueType == AttributeValueTypeEnum.undefined ? providedValueType.ObjectToEnumValue<AttributeValueTypeEnum>() ?? default(AttributeValueTypeEnum) : valueType;
            ModelObjectPropertyType propertyType = propertyDefinition.PropertyType;
            // Same precedence for the property kind: the definition first, then the optional
            // input, then the enum default.
            propertyType = propertyType == ModelObjectPropertyType.Undefined ? providedPropertyType.ObjectToEnumValue<ModelObjectPropertyType>() ?? default(ModelObjectPropertyType) : propertyType;

            List<object> propertyValueList = new List<object>();

            foreach (var obj in objects)
            {
                object propertyValue = null;

                if (propertyType == ModelObjectPropertyType.ReportProperty)
                {
                    propertyValue = AttributesIO.GetReportPropertyValue(obj, name, valueType);

                } else if (propertyType == ModelObjectPropertyType.UserDefinedProperty)
                {
                    //UDA
                    propertyValue = AttributesIO.GetUDAValue(obj, name, valueType);
                } else
                {
                    // Try as RP first, and then fall back to trying to access the UDA
                    propertyValue = AttributesIO.GetReportPropertyValue(obj, name, valueType);
                    if (propertyValue == null)
                    {
                        propertyValue = AttributesIO.GetUDAValue(obj, name, valueType);
                    }
                }

                // The component-attribute fallback runs for UDA and unspecified kinds, but never
                // for objects explicitly asked for a report property.
                if (propertyValue == null && obj is BaseComponent && propertyType != ModelObjectPropertyType.ReportProperty)
                {
                    propertyValue = AttributesIO.GetComponentAttributeValue(obj as BaseComponent, name, valueType);
                }

                // Nulls are kept so each output value stays at the same index as its object.
                propertyValueList.Add(propertyValue); // If the property was wrong, will be null
            }
            DA.SetDataList(ParamInfos.PropertyValue.Name, propertyValueList);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => GTLink.Properties.Resources.IconGetReportProperty;
    }
}
