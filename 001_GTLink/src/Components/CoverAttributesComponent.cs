/*
 * Builds one CoverAttributes value from six optional inputs and outputs it wrapped as
 * CoverAttributesGoo. Any input that is missing or empty falls back to a default: an empty
 * on-plane list, a zero offset, or the enum default for the offset types. The from-plane list
 * fills the general, start and end offsets from at most its first two values. Exactly two values
 * raise a remark, and more than two raise a warning; both messages suggest grafting the input to
 * reach separate rebars.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using TS = Tekla.Structures.Model;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures;

using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class CoverAttributesComponent : TeklaComponentBase
    {
        public CoverAttributesComponent()
          : base(ParamInfos.CoverAttributesComponent)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(ParamInfos.OnPlaneOffsets.Name, ParamInfos.OnPlaneOffsets.NickName, ParamInfos.OnPlaneOffsets.Description, GH_ParamAccess.list);
            pManager.AddNumberParameter(ParamInfos.FromPlaneOffset.Name, ParamInfos.FromPlaneOffset.NickName, ParamInfos.FromPlaneOffset.Description, GH_ParamAccess.list);
            pManager.AddNumberParameter(ParamInfos.StartPointOffsetValue.Name, ParamInfos.StartPointOffsetValue.NickName, ParamInfos.StartPointOffsetValue.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndPointOffsetValue.Name, ParamInfos.EndPointOffsetValue.NickName, ParamInfos.EndPointOffsetValue.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<TS.Reinforcement.RebarOffsetTypeEnum>(ParamInfos.StartPointOffsetType, GH_ParamAccess.item));
            pManager.AddParameter(new EnumParam<TS.Reinforcement.RebarOffsetTypeEnum>(ParamInfos.EndPointOffsetType, GH_ParamAccess.item));

            // Every input is optional, and SolveInstance supplies a default for each one it cannot
            // read.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CoverAttributesParam(ParamInfos.CoverAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            CoverAttributes cover = new CoverAttributes();
            var onPlaneOffsets = new List<double>();
            // A failed read and an empty list both give an empty ArrayList, never null.
            if (!DA.GetDataList(ParamInfos.OnPlaneOffsets.Name, onPlaneOffsets) || !onPlaneOffsets.Any())
            {
                cover.OnPlaneOffsets = new ArrayList();
            }
            else
            {
                // Copies the doubles into an untyped ArrayList, which is the type the
                // OnPlaneOffsets field takes here.
                cover.OnPlaneOffsets = new ArrayList(onPlaneOffsets);
            }

            var fromPlaneOffsets = new List<double>();
            if(!DA.GetDataList(ParamInfos.FromPlaneOffset.Name, fromPlaneOffsets) || !fromPlaneOffsets.Any())
            {
                // With no from-plane values, all three from-plane fields are set to zero.
                cover.FromPlaneOffset = 0.0;
                cover.StartFromPlaneOffset = 0.0;
                cover.EndFromPlaneOffset = 0.0;
            }
            else
            {
                // FromPlaneOffset and StartFromPlaneOffset share the first value. For example,
                // [25] gives start and end 25, while [25, 40] gives start 25 and end 40. In a list
                // of three or more, values after the second are not used.
                cover.FromPlaneOffset = fromPlaneOffsets[0];
                cover.StartFromPlaneOffset = fromPlaneOffsets[0];
                cover.EndFromPlaneOffset = fromPlaneOffsets.Count > 1 ? fromPlaneOffsets[1] : fromPlaneOffsets[0];
                if (fromPlaneOffsets.Count == 2)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "To assign these values to different rebars you need to graft the input.");
                if (fromPlaneOffsets.Count > 2)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are more than two From Plane offset values. To assign these values to different rebars you need to graft the input.");
            }

            // GetData writes straight into the field through ref, and the field is reset to 0.0
            // when the read fails.
            if (!DA.GetData(ParamInfos.StartPointOffsetValue.Name, ref cover.StartPointOffsetValue))
                cover.StartPointOffsetValue = 0.0;
            if (!DA.GetData(ParamInfos.EndPointOffsetValue.Name, ref cover.EndPointOffsetValue))
                cover.EndPointOffsetValue = 0.0;

            object userData = null;
            // Clears userData after a failed read so the conversion below receives null and falls
            // through to the enum default.
            if (!DA.GetData(ParamInfos.StartPointOffsetType.Name, ref userData)) userData = null;
            // default() of an enum is the member whose value is zero.
            cover.StartPointOffsetType = userData.ObjectToEnumValue<TS.Reinforcement.RebarOffsetTypeEnum>() ?? default(TS.Reinforcement.RebarOffsetTypeEnum);

            userData = null;
            if (!DA.GetData(ParamInfos.EndPointOffsetType.Name, ref userData)) userData = null;
            cover.EndPointOffsetType = userData.ObjectToEnumValue<TS.Reinforcement.RebarOffsetTypeEnum>() ?? default(TS.Reinforcement.RebarOffsetTypeEnum);

            // The output is a single item, so one solve produces one cover for each data
            // iteration.
            DA.SetData(ParamInfos.CoverAttributes.Name, new CoverAttributesGoo(cover));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconRebarCover;
    }

}
