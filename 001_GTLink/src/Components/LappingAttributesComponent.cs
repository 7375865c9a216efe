/*
 * Collects four optional lapping inputs into a LappingAttributes value and emits it as
 * LappingAttributesGoo. SolveInstance reads each input by name and falls back when it is missing
 * or cannot be converted. The fallbacks are the splice-without-straight-bars type, a lap length of
 * 0, the right lap side, and the placement enum's zero value.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class LappingAttributesComponent : TeklaComponentBase
    {
        public LappingAttributesComponent() : base(ParamInfos.LappingAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EnumParam<RebarLapping.LappingTypeEnum>(ParamInfos.LappingType));
            pManager.AddNumberParameter(ParamInfos.LapLength.Name, ParamInfos.LapLength.NickName, ParamInfos.LapLength.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<RebarLapping.LapSideEnum>(ParamInfos.LapSide));
            pManager.AddParameter(new EnumParam<RebarLapping.LapPlacementEnum>(ParamInfos.LapPlacement));

            // Making all inputs optional lets the component produce a fully defaulted lapping
            // value with nothing connected.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LappingAttributesParam(ParamInfos.LappingAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LappingAttributes lappingAttributes = new LappingAttributes();

            object lappingTypeEnum = null;
            if (!DA.GetData<object>(ParamInfos.LappingType.Name, ref lappingTypeEnum)) { lappingTypeEnum = null; }
            // ObjectToEnumValue returns null for an absent or unconvertible input, so the ??
            // fallback applies before the cast.
            lappingAttributes.LappingType = (RebarLapping.LappingTypeEnum)(EnumHelpers.ObjectToEnumValue<RebarLapping.LappingTypeEnum>(lappingTypeEnum) ?? RebarLapping.LappingTypeEnum.LAP_SPLICE_WITH_OUT_STRAIGHT_BARS);

            // LapLength is filled by ref and forced to 0 when no number arrives.
            if (!DA.GetData<double>(ParamInfos.LapLength.Name, ref lappingAttributes.LapLength)) { lappingAttributes.LapLength = 0; }

            object lapSideEnum = null;
            if (!DA.GetData<object>(ParamInfos.LapSide.Name, ref lapSideEnum)) { lapSideEnum = null; }
            // The lap side defaults to LAP_RIGHT rather than the enum's zero value.
            lappingAttributes.LapSide = (RebarLapping.LapSideEnum)(EnumHelpers.ObjectToEnumValue<RebarLapping.LapSideEnum>(lapSideEnum) ?? RebarLapping.LapSideEnum.LAP_RIGHT);

            object lappingEnum = null;
            if (!DA.GetData<object>(ParamInfos.LapPlacement.Name, ref lappingEnum)) { lappingEnum = null; }
            // The placement uses GetValueOrDefault, so its fallback is whichever member has value
            // zero.
            lappingAttributes.LapPlacement = EnumHelpers.ObjectToEnumValue<RebarLapping.LapPlacementEnum>(lappingEnum).GetValueOrDefault();

            // The value is wrapped in Goo so it travels through LappingAttributesParam.
            DA.SetData(ParamInfos.LappingAttributes.Name, new LappingAttributesGoo(lappingAttributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Properties.Resources.IconRebarLapping;
    }
}
