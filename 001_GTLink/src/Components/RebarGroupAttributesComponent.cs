/*
 * Grasshopper component that builds a RebarGroupAttributes value from optional bar count, spacing
 * list, spacing type, exclude type and spiral flag, and summarizes the result in Message. The
 * spacing type decides which numeric input is used. A bar count is read only when no type is given
 * or the type is exact-number. Otherwise the spacing list is read, and a list with more than one
 * spacing switches the type to exact spacings. Missing enum inputs fall back to
 * flexible-at-both-ends spacing and an exclude type of -1.
 */
using Grasshopper.Kernel;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class RebarGroupAttributesComponent : TeklaComponentBase
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Resources.IconRebarGroup;

        public RebarGroupAttributesComponent()
          : base(ParamInfos.RebarGroupAttributesComponent)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter(ParamInfos.NumberOfBars.Name, ParamInfos.NumberOfBars.NickName, ParamInfos.NumberOfBars.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.RebarSpacings.Name, ParamInfos.RebarSpacings.NickName, ParamInfos.RebarSpacings.Description, GH_ParamAccess.list);
            pManager.AddParameter(new EnumParam<BaseRebarGroup.RebarGroupSpacingTypeEnum>(ParamInfos.RebarSpacingType));
            pManager.AddParameter(new EnumParam<BaseRebarGroup.ExcludeTypeEnum>(ParamInfos.RebarExcludeType));
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.SpiralStirrups));

            // Every input is optional, so the component can run with no inputs at all.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RebarGroupAttributesParam(ParamInfos.RebarGroupAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var attribs = new RebarGroupAttributes();

            object spacingTypeObj = null;
            // If no value is read, spacingTypeObj stays null, and the null later marks that no
            // type was given.
            if (!DA.GetData(ParamInfos.RebarSpacingType.Name, ref spacingTypeObj))
                spacingTypeObj = null;
            // Without a usable spacing type, the default is exact spacing flexible at both ends.
            attribs.SpacingType = spacingTypeObj.ObjectToEnumValue<BaseRebarGroup.RebarGroupSpacingTypeEnum>() ?? BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH;

            int numberOfBars = 0;
            // A count is read only when no type was given or the type is exact-number. For
            // example, count 5 with no type gives type EXACT_NUMBER and Spacings {5}.
            if (spacingTypeObj == null || attribs.SpacingType == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
            {
                if (DA.GetData(ParamInfos.NumberOfBars.Name, ref numberOfBars))
                {
                    attribs.SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER;
                    // For exact-number, the bar count is stored as the single Spacings value.
                    attribs.Spacings = new double[] { numberOfBars };
                }
            }

            if (attribs.SpacingType != BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
            {
                var rebarSpacings = new List<double>();
                if (DA.GetDataList(ParamInfos.RebarSpacings.Name, rebarSpacings) && rebarSpacings.Any())
                {
                    // Two or more spacings, such as {100, 200}, force the exact-spacings type. A
                    // single spacing keeps the current type.
                    if (rebarSpacings.Count > 1)
                        attribs.SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACINGS;
                    attribs.Spacings = rebarSpacings.ToArray();
                }
                else
                    attribs.Spacings = null;
            }

            object excludeTypeObj = null;
            if (!DA.GetData(ParamInfos.RebarExcludeType.Name, ref excludeTypeObj))
                excludeTypeObj = null;
            // The -1 fallback never appears in Message, because the exclude text is built only
            // when an exclude input was given.
            attribs.ExcludeType = excludeTypeObj.ObjectToEnumValue<BaseRebarGroup.ExcludeTypeEnum>() ?? (BaseRebarGroup.ExcludeTypeEnum)(-1);

            bool stirrupSpiral = false;
            if (!DA.GetData(ParamInfos.SpiralStirrups.Name, ref stirrupSpiral))
                stirrupSpiral = false;
            // False or a missing flag gives polygonal stirrups; true gives spiral stirrups.
            attribs.StirrupType = stirrupSpiral ? RebarGroup.RebarGroupStirrupTypeEnum.STIRRUP_TYPE_SPIRAL : RebarGroup.RebarGroupStirrupTypeEnum.STIRRUP_TYPE_POLYGONAL;

            // Prefixes are stripped before title-casing, so SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH
            // becomes FLEX_AT_BOTH. IsDefined catches integer values outside the enum.
            string rebarSpacingType = Enum.IsDefined(attribs.SpacingType.GetType(), attribs.SpacingType) ? attribs.SpacingType.ToString().Replace("SPACING_TYPE_", "").Replace("EXACT_SPACE_", "").ToTitleCase() : "[Invalid Spacing Type]";
            // The exclude line is shown only when an exclude input exists, with "TYPE_" removed
            // before title-casing.
            string rebarExcludeType = excludeTypeObj != null ? $"\n{(Enum.IsDefined(attribs.ExcludeType.GetType(), attribs.ExcludeType) ? attribs.ExcludeType.ToString().Replace("TYPE_", "").ToTitleCase() : "[Invalid Exclude Type]")}" : "";
            string stirrupSpiralText = stirrupSpiral ? "\nSpiral" : "";
            // Each part after the spacing type starts on its own line, so the message has one to
            // three lines.
            Message = $"{rebarSpacingType}{rebarExcludeType}{stirrupSpiralText}";

            DA.SetData(ParamInfos.RebarGroupAttributes.Name, new RebarGroupAttributesGoo(attribs));
        }
    }
}
