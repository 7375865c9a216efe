/*
 * Builds an EndDetailAttributes value from six optional inputs and emits it wrapped in an
 * EndDetailAttributesGoo, for use by other components. Each missing input falls back to a fixed
 * value. FollowEdges falls back to false. The two enums that use GetValueOrDefault fall back to
 * their zero-valued member, while AlignBarEnds falls back to AlignBarEnds.Empty.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;
using Tekla.Structures.Model;
using GTLink.Properties;

namespace GTLink.Components
{
    public class EndDetailAttributesComponent : TeklaComponentBase
    {
        public EndDetailAttributesComponent() :
          base(ParamInfos.EndDetailAttributesComponent)
        {
        }

        /// <summary>
        /// The inputs are read by name in SolveInstance, so renaming a ParamInfos entry changes
        /// both places together.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Follow Edges
            pManager.AddParameter(
              new Param_DoubleClickBoolean(ParamInfos.FollowEdges,
                GH_ParamAccess.item));
            pManager[pManager.ParamCount - 1].Optional = true;

            // Bars Affected
            pManager.AddParameter(
              new EnumParam<BaseRebarModifier.BarsAffectedEnum>(ParamInfos.BarsAffected,
                GH_ParamAccess.item));
            pManager[pManager.ParamCount - 1].Optional = true;

            // First Affected Bar
            pManager.AddIntegerParameter(ParamInfos.FirstAffected.Name,
              ParamInfos.FirstAffected.NickName, ParamInfos.FirstAffected.Description,
              GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;


            // Length Adjustment Type
            pManager.AddParameter(
              new EnumParam<RebarLengthAdjustmentDataNullable.LengthAdjustmentTypeEnum>(
                ParamInfos.AdjustmentType, GH_ParamAccess.item));
            pManager[pManager.ParamCount - 1].Optional = true;


            // Length Adjustment Length
            pManager.AddNumberParameter(ParamInfos.AdjustmentLength.Name,
              ParamInfos.AdjustmentLength.NickName, ParamInfos.AdjustmentLength.Description,
              GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(
              new EnumParam<AlignBarEnds>(ParamInfos.AlignBarEnds,
                GH_ParamAccess.item));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
              new EndDetailAttributesParam(ParamInfos.EndDetailAttributes,
              GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var endDetailAttributes = new EndDetailAttributes();

            //Follow Edges
            bool followEdges = false;
            // When nothing is connected, GetData returns false, and the value is pinned to false
            // explicitly instead of trusting the local.
            if (!DA.GetData(ParamInfos.FollowEdges.Name, ref followEdges))
                endDetailAttributes.FollowEdges = false;
            else
                endDetailAttributes.FollowEdges = followEdges;


            // Bars Affected
            object barsAffected = null;
            // Forces a missing input to reach the converter as null, so the GetValueOrDefault call
            // below applies.
            if (!DA.GetData(ParamInfos.BarsAffected.Name, ref barsAffected))
                barsAffected = null;
            // ObjectToEnumValue returns a nullable enum, and GetValueOrDefault turns null into the
            // enum's zero value rather than throwing.
            endDetailAttributes.BarsAffected =
              EnumHelpers.ObjectToEnumValue<BaseRebarModifier.BarsAffectedEnum>(barsAffected)
              .GetValueOrDefault();


            //First Affected Bar
            DA.GetData(ParamInfos.FirstAffected.Name, ref endDetailAttributes.FirstAffectedBar);


            //Length Adjustment Type
            object lengthAdjustmentType = null;
            if (!DA.GetData(ParamInfos.AdjustmentType.Name, ref lengthAdjustmentType))
                lengthAdjustmentType = null;
            endDetailAttributes.AdjustmentType =
              EnumHelpers.ObjectToEnumValue<RebarLengthAdjustmentDataNullable
              .LengthAdjustmentTypeEnum>(lengthAdjustmentType).GetValueOrDefault();


            //Length Adjustment Length
            DA.GetData(ParamInfos.AdjustmentLength.Name, ref endDetailAttributes.AdjustmentLength);

            // Align Bar Ends
            object alignBarEnds = null;
            if (!DA.GetData(ParamInfos.AlignBarEnds.Name, ref alignBarEnds))
                alignBarEnds = null;
            // Unlike the other enums, this one falls back to the explicit Empty member rather than
            // the type's zero value.
            endDetailAttributes.AlignBarEnds =
              EnumHelpers.ObjectToEnumValue<AlignBarEnds>(alignBarEnds) ??
              AlignBarEnds.Empty;


            //Set the output
            DA.SetData(ParamInfos.EndDetailAttributes.Name,
              new EndDetailAttributesGoo(endDetailAttributes));
        }

        /// <summary>
        /// Shares the tertiary toolbar group with the other attribute and modifier components shown
        /// here.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.IconEndDetail;

    }
}
