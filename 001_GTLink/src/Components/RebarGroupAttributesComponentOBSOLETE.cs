/*
 * Hidden component that builds a RebarGroupAttributes goo from optional bar count, spacings,
 * spacing type and exclude type, and writes the chosen types to Message. A bar count is read only
 * when no spacing type was given or the type is exact-number, and it then becomes the single
 * spacing value. For other types, the spacing list is used. A list with more than one entry
 * switches the type to exact spacings, and an empty or missing list leaves Spacings null.
 * EnumHelpers is called directly to convert enum inputs and title-case the message text.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;
using Bitmap = System.Drawing.Bitmap;
using Resources = GTLink.Properties.Resources;

namespace GTLink.Components
{
    public class RebarGroupAttributesComponentOBSOLETE : TeklaComponentBase
    {
        public RebarGroupAttributesComponentOBSOLETE()
          : base(ParamInfos.RebarGroupAttributesComponent)
        { }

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
            // Both enum inputs are item-access EnumParam parameters.
            pManager.AddParameter(new EnumParam<BaseRebarGroup.RebarGroupSpacingTypeEnum>(ParamInfos.RebarSpacingType, GH_ParamAccess.item));
            pManager.AddParameter(new EnumParam<BaseRebarGroup.ExcludeTypeEnum>(ParamInfos.RebarExcludeType, GH_ParamAccess.item));
            // All four inputs are optional.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RebarGroupAttributesParam(ParamInfos.RebarGroupAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var attributes = new RebarGroupAttributes();
            object val = null;
            // If nothing is read, val is reset to null, which later means no spacing type was
            // supplied.
            if (!DA.GetData(ParamInfos.RebarSpacingType.Name, ref val)) val = null;
            // Without a usable type, the default is exact spacing flexible at both ends.
            attributes.SpacingType = EnumHelpers.ObjectToEnumValue<BaseRebarGroup.RebarGroupSpacingTypeEnum>(val) ?? BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH;
            // A count given with no type switches the type to exact-number; for example, 12 bars
            // gives Spacings {12}.
            if (val == null || attributes.SpacingType == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
            {
                int num = 0;
                if (DA.GetData(ParamInfos.NumberOfBars.Name, ref num))
                {
                    attributes.SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER;
                    attributes.Spacings = new double[]
                    {
            num
                    };
                }
            }
            // Spacings are read only when the type is not exact-number.
            if (attributes.SpacingType != BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
            {
                var source = new System.Collections.Generic.List<double>();
                // A missing or empty spacing list clears Spacings to null.
                if (!DA.GetDataList(ParamInfos.RebarSpacings.Name, source) || !source.Any())
                {
                    attributes.Spacings = null;
                }
                else
                {
                    // A list such as {150, 200} forces exact spacings; a single value keeps the
                    // current type.
                    if (source.Count > 1) attributes.SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACINGS;
                    attributes.Spacings = source.ToArray();
                }
            }
            object val2 = null;
            if (!DA.GetData(ParamInfos.RebarExcludeType.Name, ref val2)) val2 = null;
            // -1 stands in when no exclude type is supplied, and it is never shown because the
            // exclude text depends on val2 being non-null.
            attributes.ExcludeType = EnumHelpers.ObjectToEnumValue<BaseRebarGroup.ExcludeTypeEnum>(val2) ?? (BaseRebarGroup.ExcludeTypeEnum)(-1);
            int val3 = 0;
            // For example, SPACING_TYPE_EXACT_NUMBER becomes EXACT_NUMBER before title-casing;
            // values outside the enum show as "[Invalid Spacing Type]".
            string text = Enum.IsDefined(attributes.SpacingType.GetType(), attributes.SpacingType) ? EnumHelpers.ToTitleCase(attributes.SpacingType.ToString().Replace("SPACING_TYPE_", "").Replace("EXACT_SPACE_", "")) : "[Invalid Spacing Type]";
            // The exclude line appears only when an exclude input exists, with "TYPE_" removed
            // before title-casing.
            string text2 = val2 != null ? "\n" + (Enum.IsDefined(attributes.ExcludeType.GetType(), attributes.ExcludeType) ? EnumHelpers.ToTitleCase(attributes.ExcludeType.ToString().Replace("TYPE_", "")) : "[Invalid Exclude Type]") : "";
            string text3 = (val3 != 0) ? "\nSpiral" : "";
            base.Message = text + text2 + text3;
            // The output is written by name as a single goo item.
            DA.SetData(ParamInfos.RebarGroupAttributes.Name, new RebarGroupAttributesGoo(attributes));
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Resources.IconRebarGroup;
    }
}
