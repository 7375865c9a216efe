/*
 * Looks up one named user-defined attribute on each incoming model object and outputs the values
 * as a list aligned with the objects. The name is trimmed before use, and the value type defaults
 * to AUTO when the type input is left unconnected. For each object, AttributesIO.GetUDAValue is
 * tried first. The component's own attribute of that name is read instead only when that call
 * returns null and the object is a component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using GTLink.Components;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using Tekla.Structures.Model;
using static System.Windows.Forms.LinkLabel;

namespace GTLink.Components
{
    public class GetUDAValueComponent : DeconstructModelObjectBaseComponent
    {
        public GetUDAValueComponent() : base(ParamInfos.GetUDAValueComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);

            pManager.AddTextParameter(ParamInfos.UDAName.Name, ParamInfos.UDAName.NickName, ParamInfos.UDAName.Description, GH_ParamAccess.item);

            // This optional enum input defaults to AUTO, so the component works with only a model
            // object and a name connected.
            pManager.AddParameter(new EnumParam<AttributesIO.AttributeValueTypeEnum>(ParamInfos.UDAType, GH_ParamAccess.item, AttributesIO.AttributeValueTypeEnum.AUTO));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ParamInfos.UDAValue.Name, ParamInfos.UDAValue.NickName, ParamInfos.UDAValue.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            string udaName = null;
            IConvertible udaTypeEnum = null;

            // The name input is required; without it the method returns and no values are output.
            if (!DA.GetData(ParamInfos.UDAName.Name, ref udaName)) { return; }
            // Trimming means that " Comment " and "Comment" look up the same attribute.
            udaName = udaName.Trim();

            DA.GetData(ParamInfos.UDAType.Name, ref udaTypeEnum);
            // ObjectToEnumValue yields a nullable enum; GetValueOrDefault falls back to the enum's
            // default value when the input cannot be converted.
            AttributesIO.AttributeValueTypeEnum udaType = EnumHelpers.ObjectToEnumValue<AttributesIO.AttributeValueTypeEnum>(udaTypeEnum).GetValueOrDefault();

            List<object> outputValues = new List<object>();

            foreach (ModelObject modelObject in objects)
            {
                // Model Object UDA
                object attributeValue = AttributesIO.GetUDAValue(modelObject, udaName, udaType);

                // If no result was found, then search Component Attributes
                if (attributeValue == null && modelObject is BaseComponent)
                {
                    BaseComponent component = modelObject as BaseComponent;
                    attributeValue = AttributesIO.GetComponentAttributeValue(component, udaName, udaType);
                }

                // Null results are still added, so position i in the output always matches object
                // i.
                outputValues.Add(attributeValue);
            }

            DA.SetDataList(ParamInfos.UDAValue.Name, outputValues);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconGetUDAValue;
    }
}
