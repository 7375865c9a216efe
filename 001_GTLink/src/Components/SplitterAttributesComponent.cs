/*
 * Builds a SplitterAttributes value from six optional inputs and outputs it as a single
 * SplitterAttributesGoo item. The splitter component can then take a list of these values. Every
 * missing input falls back to a fixed value. FollowEdges becomes false, and the two enums become
 * their zero-valued members. The integer and number inputs are written by ref into fields and are
 * left unchanged when absent.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System.Drawing;
using Tekla.Structures.Model;
using GTLink.Properties;

namespace GTLink.Components
{
    public class SplitterAttributesComponent : TeklaComponentBase
    {
        public SplitterAttributesComponent() :
          base(ParamInfos.SplitterAttributesComponent)
        {
        }

        /// <summary>
        /// The first three inputs match the end detail component. Split offset and the stagger type
        /// and offset inputs are specific to splitting.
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


            // Split Offset
            pManager.AddNumberParameter(ParamInfos.SplitOffset.Name,
              ParamInfos.SplitOffset.NickName, ParamInfos.SplitOffset.Description,
              GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;


            // Stagger Type
            pManager.AddParameter(
              new EnumParam<RebarSplitter.StaggerTypeEnum>(
                ParamInfos.StaggerType, GH_ParamAccess.item));
            pManager[pManager.ParamCount - 1].Optional = true;


            // Stagger Offset
            pManager.AddNumberParameter(ParamInfos.StaggerOffset.Name,
              ParamInfos.StaggerOffset.NickName, ParamInfos.StaggerOffset.Description,
              GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
              new SplitterAttributesParam(ParamInfos.SplitterAttributes,
              GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var splitterAttributes = new SplitterAttributes();

            // Follow Edges
            bool followEdges = false;
            // A missing input yields false explicitly rather than relying on the local's initial
            // value.
            if (!DA.GetData(ParamInfos.FollowEdges.Name, ref followEdges))
                splitterAttributes.FollowEdges = false;
            else
                splitterAttributes.FollowEdges = followEdges;

            // Bars Affected
            object barsAffected = null;
            // Sends null to the converter for a missing input, which GetValueOrDefault then maps
            // to the zero-valued BarsAffectedEnum member.
            if (!DA.GetData(ParamInfos.BarsAffected.Name, ref barsAffected))
                barsAffected = null;
            splitterAttributes.BarsAffected =
              EnumHelpers.ObjectToEnumValue<BaseRebarModifier.BarsAffectedEnum>(barsAffected)
              .GetValueOrDefault();


            //First Affected Bar
            DA.GetData(ParamInfos.FirstAffected.Name,
              ref splitterAttributes.FirstAffectedBar);


            //Split Offset
            DA.GetData(ParamInfos.SplitOffset.Name,
              ref splitterAttributes.SplitOffset);


            //Stagger Type
            object staggerType = null;
            if (!DA.GetData(ParamInfos.StaggerType.Name, ref staggerType))
                staggerType = null;
            // A missing or unconvertible stagger type becomes the zero-valued StaggerTypeEnum
            // member instead of null.
            splitterAttributes.StaggerType =
              EnumHelpers.ObjectToEnumValue<RebarSplitter.StaggerTypeEnum>(staggerType)
              .GetValueOrDefault();


            //Stagger Offset
            DA.GetData(ParamInfos.StaggerOffset.Name,
              ref splitterAttributes.StaggerOffset);

            //Set the output
            DA.SetData(ParamInfos.SplitterAttributes.Name,
              new SplitterAttributesGoo(splitterAttributes));
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.IconRebarSplitter;

    }
}
