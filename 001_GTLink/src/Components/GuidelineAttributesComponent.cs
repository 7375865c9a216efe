/*
 * Builds a GuidelineAttributes value from optional spacing, offset, chamfer and inheritance
 * inputs, and sets the component's message to describe the result. SolveInstance first settles the
 * spacing type. It then fills either an exact bar count or a spacing list, and a supplied spacing
 * list can change the type again. Offsets are written only when supplied, while the follow-edges
 * and inherit flags always get a value, and the inherit flags default to true. The message is
 * built from the final spacing type and, only when an exclude type was connected, from that type
 * as well.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class GuidelineAttributesComponent : TeklaComponentBase
    {
        public GuidelineAttributesComponent() : base(ParamInfos.GuidelineAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter(ParamInfos.NumberOfBars.Name, ParamInfos.NumberOfBars.NickName, ParamInfos.NumberOfBars.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.RebarSpacings.Name, ParamInfos.RebarSpacings.NickName, ParamInfos.RebarSpacings.Description, GH_ParamAccess.list);
            pManager.AddParameter(new EnumParam<BaseRebarGroup.RebarGroupSpacingTypeEnum>(ParamInfos.RebarSpacingType));
            pManager.AddParameter(new EnumParam<BaseRebarGroup.ExcludeTypeEnum>(ParamInfos.RebarExcludeType));
            pManager.AddNumberParameter(ParamInfos.StartPointOffsetValue.Name, ParamInfos.StartPointOffsetValue.NickName, ParamInfos.StartPointOffsetValue.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndPointOffsetValue.Name, ParamInfos.EndPointOffsetValue.NickName, ParamInfos.EndPointOffsetValue.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.GuidelineFollowEdges));
            pManager.AddParameter(new EnumParam<MyUniqueGuidelineChamferTypeEnum>(ParamInfos.GuideLineChamferType));
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.GuideLineInheritOffsets));
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.GuideLineInheritSpacings));


            // All inputs are optional, so the count-versus-spacing logic below must cope with any
            // of them being absent.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GuidelineAttributesParam(ParamInfos.GuidelineAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GuidelineAttributes guidelineAttributes = new GuidelineAttributes();

            object spacingTypeEnum = null;
            if (!DA.GetData<object>(ParamInfos.RebarSpacingType.Name, ref spacingTypeEnum)) { spacingTypeEnum = null; }
            // A spacing type that is missing or unconvertible becomes exact spacing flexing at
            // both ends. The local spacingTypeEnum stays non-null when something was connected but
            // could not be converted.
            guidelineAttributes.SpacingType = (BaseRebarGroup.RebarGroupSpacingTypeEnum)(EnumHelpers.ObjectToEnumValue<BaseRebarGroup.RebarGroupSpacingTypeEnum>(spacingTypeEnum) ?? RebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH);

            int numberOfbars = 0;
            // The exact-count branch is taken only when no spacing type was connected at all, or
            // exact number was chosen, and a bar count was actually supplied. For example, no type
            // and a count of 5 gives exact number with 5 bars and leaves the spacings unset.
            if ((spacingTypeEnum == null || guidelineAttributes.SpacingType == RebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
                && DA.GetData<int>(ParamInfos.NumberOfBars.Name, ref numberOfbars))
            {
                // The type is forced to exact number even when it came from the flex-at-both
                // fallback, because an unconnected type plus a count implies counting bars.
                guidelineAttributes.SpacingType = RebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER;
                guidelineAttributes.NumbersOfBars = numberOfbars;
            }
            else
            {
                // When the type is exact number but no count was given, this guard is false, so
                // neither the count nor the spacings are assigned here.
                if (guidelineAttributes.SpacingType != RebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
                {
                    List<double> listspacing = new List<double>();
                    if (!DA.GetDataList<double>(ParamInfos.RebarSpacings.Name, listspacing) || !listspacing.Any())
                    {
                        // With no spacings, or an empty list, a single 200 spacing is used as both
                        // the target and the only list entry.
                        guidelineAttributes.TargetSpace = 200;
                        guidelineAttributes.Spacings = new List<double> { guidelineAttributes.TargetSpace };
                    }
                    else
                    {
                        // More than one spacing switches the type to exact spacings whatever type
                        // was chosen. For example, [150, 200] gives exact spacings with
                        // TargetSpace 150.
                        if (listspacing.Count > 1) { guidelineAttributes.SpacingType = RebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACINGS; }
                        guidelineAttributes.TargetSpace = listspacing[0];
                        guidelineAttributes.Spacings = listspacing;
                    }
                    // The bar count is read again on this path. If it is missing, the count
                    // becomes 1.
                    if (!DA.GetData<int>(ParamInfos.NumberOfBars.Name, ref numberOfbars))
                    {
                        guidelineAttributes.NumbersOfBars = 1;
                    }
                    else
                        guidelineAttributes.NumbersOfBars = numberOfbars;
                }
            }

            object excludeTypeEnum = null;
            if (!DA.GetData<object>(ParamInfos.RebarExcludeType.Name, ref excludeTypeEnum)) { excludeTypeEnum = null; }
            // A missing or unconvertible exclude type is cast from -1 rather than taken from a
            // named member. The message below shows it only when something was connected.
            guidelineAttributes.ExcludeType = (BaseRebarGroup.ExcludeTypeEnum)(EnumHelpers.ObjectToEnumValue<BaseRebarGroup.ExcludeTypeEnum>(excludeTypeEnum) ?? (BaseRebarGroup.ExcludeTypeEnum)(-1));

            double startoffset = 0;
            // StartOffset is assigned only on a successful read. Otherwise it keeps whatever
            // GuidelineAttributes initialises it to, and the local 0 is never copied over.
            if (!DA.GetData<double>(ParamInfos.StartPointOffsetValue.Name, ref startoffset)) { startoffset = 0; }
            else guidelineAttributes.StartOffset = startoffset;

            double endoffset = 0;
            // EndOffset follows the same rule as StartOffset: it is written only when supplied.
            if (!DA.GetData<double>(ParamInfos.EndPointOffsetValue.Name, ref endoffset))
            { endoffset = 0; }
            else guidelineAttributes.EndOffset = endoffset;

            bool followEdges = false;
            // A missing follow-edges input sets the flag explicitly to false.
            if (!DA.GetData<bool>(ParamInfos.GuidelineFollowEdges.Name, ref followEdges))
            { guidelineAttributes.FollowEdges = false; }
            else guidelineAttributes.FollowEdges = followEdges;

            object chamferTypeEnum = null;
            if (!DA.GetData<object>(ParamInfos.GuideLineChamferType.Name, ref chamferTypeEnum)) { chamferTypeEnum = null; }
            // A chamfer type that is missing or unconvertible falls back to the enum's zero value.
            guidelineAttributes.ChamferType = EnumHelpers.ObjectToEnumValue<MyUniqueGuidelineChamferTypeEnum>(chamferTypeEnum).GetValueOrDefault();

            bool inheritOffsetsFromPrimary = false;
            // Unlike the other booleans, a missing inherit-offsets input defaults to true, so
            // offsets come from the primary guideline unless turned off.
            if (!DA.GetData<bool>(ParamInfos.GuideLineInheritOffsets.Name, ref inheritOffsetsFromPrimary))
            { guidelineAttributes.InheritOffsetsFromPrimary = true; }
            else guidelineAttributes.InheritOffsetsFromPrimary = inheritOffsetsFromPrimary;

            bool inheritSpacingsFromPrimary = false;
            // A missing inherit-spacings input likewise defaults to true.
            if (!DA.GetData<bool>(ParamInfos.GuideLineInheritSpacings.Name, ref inheritSpacingsFromPrimary))
            { guidelineAttributes.InheritSpacingsFromPrimary = true; }
            else guidelineAttributes.InheritSpacingsFromPrimary = inheritSpacingsFromPrimary;

            // The first line of the message strips the "SPACING_TYPE_" and "EXACT_SPACE_" prefixes
            // before title-casing. For example, SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH is reduced
            // to FLEX_AT_BOTH. A value outside the enum's defined members is shown as an invalid
            // marker instead.
            string infoString = Enum.IsDefined(typeof(BaseRebarGroup.RebarGroupSpacingTypeEnum), guidelineAttributes.SpacingType)
                ? EnumHelpers.ToTitleCase(guidelineAttributes.SpacingType.ToString().Replace("SPACING_TYPE_", "").Replace("EXACT_SPACE_", ""))
                : "[Invalid Spacing Type]";

            // Only add the second line if the ExcludeType was explicitly provided
            if (excludeTypeEnum != null)
            {
                // The exclude line strips "TYPE_" before title-casing, and any value that is not a
                // defined member is shown as an invalid marker.
                string excludeString = Enum.IsDefined(typeof(BaseRebarGroup.ExcludeTypeEnum), guidelineAttributes.ExcludeType)
                    ? EnumHelpers.ToTitleCase(guidelineAttributes.ExcludeType.ToString().Replace("TYPE_", ""))
                    : "[Invalid Exclude Type]";
                infoString += "\n" + excludeString;
            }

            // Set the component's visible message to show on two lines
            this.Message = infoString;

            // The attributes are emitted as GuidelineAttributesGoo after the message is set, so
            // the displayed text matches the emitted value.
            DA.SetData(ParamInfos.GuidelineAttributes.Name, new GuidelineAttributesGoo(guidelineAttributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Properties.Resources.IconGuideLine;
    }
}
