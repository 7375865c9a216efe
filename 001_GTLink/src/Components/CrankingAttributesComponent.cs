/*
 * Gathers optional cranking inputs and packs them into one CrankingAttributes value for a single
 * output. RegisterInputParams declares eight optional inputs, and SolveInstance reads them back by
 * name, so the order of the reads does not have to match the order of the inputs. Each missing
 * number becomes 0. Each missing or unconvertible enum falls back to a fixed member or to the
 * enum's zero value. The finished struct is wrapped in CrankingAttributesGoo so that downstream
 * rebar components can take it as one item.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class CrankingAttributesComponent : TeklaComponentBase
    {
        public CrankingAttributesComponent() : base(ParamInfos.CrankingAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EnumParam<RebarCrankingNullable.EndCrankingTypeEnum>(ParamInfos.CrankingType));
            pManager.AddNumberParameter(ParamInfos.CrankStraightLength.Name, ParamInfos.CrankStraightLength.NickName, ParamInfos.CrankStraightLength.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<RebarCranking.CrankedLengthTypeEnum>(ParamInfos.CrankedLengthType));
            pManager.AddNumberParameter(ParamInfos.CrankedDistance.Name, ParamInfos.CrankedDistance.NickName, ParamInfos.CrankedDistance.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.CrankedRatio.Name, ParamInfos.CrankedRatio.NickName, ParamInfos.CrankedRatio.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.CrankedOffset.Name, ParamInfos.CrankedOffset.NickName, ParamInfos.CrankedOffset.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<RebarCranking.CrankSideEnum>(ParamInfos.CrankingSide));
            pManager.AddNumberParameter(ParamInfos.CrankRotation.Name, ParamInfos.CrankRotation.NickName, ParamInfos.CrankRotation.Description, GH_ParamAccess.item);

            // Every input is marked optional so the component runs with nothing connected, and
            // SolveInstance supplies the defaults.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CrankingAttributesParam(ParamInfos.CrankingAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            CrankingAttributes crankingAttributes = new CrankingAttributes();

            // The field is passed by ref straight into GetData, so it must be a field rather than
            // a property. A failed read forces it back to 0.
            if (!DA.GetData<double>(ParamInfos.CrankedDistance.Name, ref crankingAttributes.CrankedDistance)) { crankingAttributes.CrankedDistance = 0; }

            object lengthTypeEnum = null;
            if (!DA.GetData<object>(ParamInfos.CrankedLengthType.Name, ref lengthTypeEnum)) { lengthTypeEnum = null; }
            // ObjectToEnumValue yields a nullable. A missing input, or one it cannot convert,
            // falls back to the distance length type before the cast.
            crankingAttributes.CrankedLengthType = (RebarCranking.CrankedLengthTypeEnum)(EnumHelpers.ObjectToEnumValue<RebarCranking.CrankedLengthTypeEnum>(lengthTypeEnum) ?? RebarCranking.CrankedLengthTypeEnum.CRANKED_LENGTH_TYPE_DISTANCE);

            if (!DA.GetData<double>(ParamInfos.CrankedOffset.Name, ref crankingAttributes.CrankedOffset)) { crankingAttributes.CrankedOffset = 0; }

            object sideEnum = null;
            if (!DA.GetData<object>(ParamInfos.CrankingSide.Name, ref sideEnum)) { sideEnum = null; }
            // GetValueOrDefault gives the enum's zero value when the side is missing or not
            // convertible, not a named fallback as the other enums get.
            crankingAttributes.CrankSide = EnumHelpers.ObjectToEnumValue<RebarCranking.CrankSideEnum>(sideEnum).GetValueOrDefault();

            if (!DA.GetData<double>(ParamInfos.CrankedRatio.Name, ref crankingAttributes.CrankedRatio)) { crankingAttributes.CrankedRatio = 0; }

            object crankingEnum_Input = null;
            if (!DA.GetData<object>(ParamInfos.CrankingType.Name, ref crankingEnum_Input)) { crankingEnum_Input = null; }
            // A missing or unconvertible cranking type defaults to upper cranking.
            crankingAttributes.CrankingType = (RebarCrankingNullable.EndCrankingTypeEnum)(EnumHelpers.ObjectToEnumValue<RebarCrankingNullable.EndCrankingTypeEnum>(crankingEnum_Input) ?? RebarCrankingNullable.EndCrankingTypeEnum.END_CRANKING_TYPE_UPPER_CRANKING);

            // The input named for the straight length fills the CrankedStraightLength field.
            if (!DA.GetData<double>(ParamInfos.CrankStraightLength.Name, ref crankingAttributes.CrankedStraightLength)) { crankingAttributes.CrankedStraightLength = 0; }
            if (!DA.GetData<double>(ParamInfos.CrankRotation.Name, ref crankingAttributes.CrankRotation)) { crankingAttributes.CrankRotation = 0; }

            // Wrapping in Goo lets Grasshopper carry the attributes through
            // CrankingAttributesParam.
            DA.SetData(ParamInfos.CrankingAttributes.Name, new CrankingAttributesGoo(crankingAttributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Properties.Resources.IconCranking;
    }
}
