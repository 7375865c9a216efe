/*
 * Builds a GuidelineAttributes value for rebar guidelines from optional inputs and outputs it
 * wrapped in GuidelineAttributesGoo. SolveInstance works out the spacing type first, because that
 * choice decides whether the bar count or the spacing list is read. It then reads the exclude
 * type, the two end offsets and the follow-edges flag, each with its own fallback.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class GuidelineAttributesComponentOBSOLETE : TeklaComponentBase
    {
        public GuidelineAttributesComponentOBSOLETE() : base(ParamInfos.GuidelineAttributesComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter(
                ParamInfos.NumberOfBars.Name,
                ParamInfos.NumberOfBars.NickName,
                ParamInfos.NumberOfBars.Description,
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                ParamInfos.RebarSpacings.Name,
                ParamInfos.RebarSpacings.NickName,
                ParamInfos.RebarSpacings.Description,
                GH_ParamAccess.list);

            var spacingsType = new EnumParam<BaseRebarGroup.
                RebarGroupSpacingTypeEnum>(
                ParamInfos.RebarSpacingType,
                GH_ParamAccess.item);
            pManager.AddParameter(spacingsType);

            var excludeType = new EnumParam<BaseRebarGroup.
                ExcludeTypeEnum>(
                ParamInfos.RebarExcludeType,
                GH_ParamAccess.item);
            pManager.AddParameter(excludeType);

            pManager.AddNumberParameter(
                ParamInfos.StartPointOffsetValue.Name,
                ParamInfos.StartPointOffsetValue.NickName,
                ParamInfos.StartPointOffsetValue.Description,
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                ParamInfos.EndPointOffsetValue.Name,
                ParamInfos.EndPointOffsetValue.NickName,
                ParamInfos.EndPointOffsetValue.Description,
                GH_ParamAccess.item);

            pManager.AddBooleanParameter(
                ParamInfos.GuidelineFollowEdges.Name,
                ParamInfos.GuidelineFollowEdges.NickName,
                ParamInfos.GuidelineFollowEdges.Description,
                GH_ParamAccess.item);

            // Every input is optional, so each one that is missing falls back to a default in
            // SolveInstance.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            var outputParam = new GuidelineAttributesParam(
                ParamInfos.GuidelineAttributes,
                GH_ParamAccess.item);
            pManager.AddParameter(outputParam);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            const int DEFAULT_NUMBER_OF_BARS = 1;
            const double DEFAULT_TARGET_SPACE = 200;
            const bool DEFAULT_FOLLOW_EGDES = false;

            var output = new GuidelineAttributes();

            // Get spacing type
            object spacingTypeInput = null;
            if (!DA.GetData(ParamInfos.RebarSpacingType.Name, ref spacingTypeInput))
            {
                spacingTypeInput = null;
            }

            // A missing or unconvertible spacing type falls back to exact space, flex at both
            // ends. Later steps may still override it.
            var spacingType = spacingTypeInput.ObjectToEnumValue<BaseRebarGroup.RebarGroupSpacingTypeEnum>() ??
                BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH;
            output.SpacingType = spacingType;

            var numbersOfBars = 0;
            // The bar count is only read here when no spacing type was given or exact-number
            // spacing was chosen. If a count is present, the type becomes exact number. Example:
            // no type and NumberOfBars 5 gives exact number with 5 bars, and the spacing branch
            // below is skipped.
            if (spacingTypeInput == null ||
                (spacingType == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER))
            {
                if (DA.GetData(ParamInfos.NumberOfBars.Name, ref numbersOfBars))
                {
                    output.SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER;

                    output.NumbersOfBars = numbersOfBars;
                }
            }

            // Reached when no count was taken above. Example: with no type and no count, the type
            // stays flex at both ends and spacings are read here. If exact number was chosen but
            // no count given, the type is still exact number, so this branch is skipped and
            // NumbersOfBars keeps GuidelineAttributes' own value.
            if (output.SpacingType != BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
            {
                // Get target distances
                var inputTargetSpacings = new List<double>();
                if (!DA.GetDataList(ParamInfos.RebarSpacings.Name, inputTargetSpacings) ||
                    !inputTargetSpacings.Any())
                {
                    output.TargetSpace = DEFAULT_TARGET_SPACE;
                }
                else
                {
                    // More than one spacing switches to exact spacings, but only the first value
                    // is stored. Example: [150, 200, 250] gives exact spacings with TargetSpace
                    // 150.
                    if (inputTargetSpacings.Count > 1)
                    {
                        output.SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACINGS;
                    }

                    output.TargetSpace = inputTargetSpacings[0];
                }

                // In the spacing branch the bar count is read again, defaulting to 1 when missing.
                if (!DA.GetData(ParamInfos.NumberOfBars.Name, ref numbersOfBars))
                {
                    output.NumbersOfBars = DEFAULT_NUMBER_OF_BARS;
                }
                else
                {
                    output.NumbersOfBars = numbersOfBars;
                }
            }

            object inputExcludeType = null;
            if (!DA.GetData(ParamInfos.RebarExcludeType.Name, ref inputExcludeType))
            {
                inputExcludeType = null;
            }

            // With no usable exclude type, the integer -1 cast to the enum is used.
            var excludeType = inputExcludeType.ObjectToEnumValue<BaseRebarGroup.ExcludeTypeEnum>() ??
                (BaseRebarGroup.ExcludeTypeEnum)(-1);
            output.ExcludeType = excludeType;

            var startOffsetValue = 0.0;
            // StartOffset is only assigned when a value is given. Otherwise output keeps whatever
            // GuidelineAttributes set, and the local reset does not reach output.
            if (!DA.GetData(ParamInfos.StartPointOffsetValue.Name, ref startOffsetValue))
            {
                startOffsetValue = 0;
            }
            else
            {
                output.StartOffset = startOffsetValue;
            }

            double endOffsetValue = 0.0;
            // Same rule as the start offset: EndOffset is assigned only when an input value
            // exists.
            if (!DA.GetData(ParamInfos.EndPointOffsetValue.Name, ref endOffsetValue))
            {
                endOffsetValue = 0;
            }
            else
            {
                output.EndOffset = endOffsetValue;
            }

            var followEdges = false;
            // A missing follow-edges input gives false through DEFAULT_FOLLOW_EGDES.
            if (!DA.GetData(ParamInfos.GuidelineFollowEdges.Name, ref followEdges))
            {
                output.FollowEdges = DEFAULT_FOLLOW_EGDES;
            }
            else
            {
                output.FollowEdges = followEdges;
            }

            DA.SetData(ParamInfos.GuidelineAttributes.Name, new GuidelineAttributesGoo(output));
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => Properties.Resources.IconGuideLine;
    }
}
