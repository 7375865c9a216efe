/*
 * Turns optional Grasshopper inputs into a PropertyModifierAttributes value that defines which
 * bars a rebar property modifier affects and how. SolveInstance fills the struct's fields directly
 * by ref. The booleans fall back to false, and the two enums fall back to their zero values. The
 * first-affected index gets no explicit fallback. The result goes out as
 * PropertyModifierAttributesGoo through one output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class PropertyModifierAttributesComponent : TeklaComponentBase
    {
        public PropertyModifierAttributesComponent() : base(ParamInfos.PropertyModifierAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EnumParam<BaseRebarModifier.BarsAffectedEnum>(ParamInfos.BarsAffected));
            pManager.AddIntegerParameter(ParamInfos.FirstAffected.Name, ParamInfos.FirstAffected.NickName, ParamInfos.FirstAffected.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.ModifyDistribution));
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.AffectWholeBarPlane));
            pManager.AddParameter(new EnumParam<RebarPropertyModifier.GroupingTypeEnum>(ParamInfos.GroupingType));  // Custom Parameter

            // Every input is optional, so each read in SolveInstance needs its own fallback.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PropertyModifierAttributesParam(ParamInfos.PropertyModifierAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PropertyModifierAttributes propertyModifierAttributes = new PropertyModifierAttributes();
            // A missing modify-distribution input sets the flag explicitly to false.
            if (!DA.GetData<bool>(ParamInfos.ModifyDistribution.Name, ref propertyModifierAttributes.ModifyDistribution)) { propertyModifierAttributes.ModifyDistribution = false; }

            object barsEnum = null;
            if (!DA.GetData<object>(ParamInfos.BarsAffected.Name, ref barsEnum)) { barsEnum = null; }
            // A bars-affected input that is missing or unconvertible becomes the enum's zero
            // value.
            propertyModifierAttributes.BarsAffected = EnumHelpers.ObjectToEnumValue<BaseRebarModifier.BarsAffectedEnum>(barsEnum).GetValueOrDefault();

            // The return value of this read is ignored, so no fallback is assigned when the input
            // is absent, unlike the other fields.
            DA.GetData<int>(ParamInfos.FirstAffected.Name, ref propertyModifierAttributes.FirstAffectedBar);

            // The whole-bar-plane flag defaults to false when the input is missing.
            if (!DA.GetData<bool>(ParamInfos.AffectWholeBarPlane.Name, ref propertyModifierAttributes.AffectWholeBarPlane)) { propertyModifierAttributes.AffectWholeBarPlane = false; }


            object groupingEnum = null;
            if (!DA.GetData<object>(ParamInfos.GroupingType.Name, ref groupingEnum)) { groupingEnum = null; }
            // A grouping type that is missing or unconvertible becomes the enum's zero value.
            propertyModifierAttributes.GroupingType = EnumHelpers.ObjectToEnumValue<RebarPropertyModifier.GroupingTypeEnum>(groupingEnum).GetValueOrDefault();


            // The struct is wrapped in Goo to travel through PropertyModifierAttributesParam.
            DA.SetData(ParamInfos.PropertyModifierAttributes.Name, new PropertyModifierAttributesGoo(propertyModifierAttributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Properties.Resources.IconPropertyModifier;
    }
}
