/*
 * Splits one deforming-attributes input into ten separate number outputs. The first four are the
 * deforming values (two angles, cambering and shortening), followed by the X, Y and Z offsets of
 * the start point and then those of the end point. RegisterOutputParams fixes the order in which
 * the outputs appear on the component, while SolveInstance fills them by parameter name, so each
 * name used in SetData must match a registered output exactly. Nothing is computed; every output
 * is a direct copy of a field on the incoming value.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using GTLink.Types;

namespace GTLink.Components
{
    public class ExpandDeformingAttributesComponent : TeklaComponentBase
    {
        /// <summary>
        /// The name, nickname and description metadata come from the shared ParamInfos entry passed
        /// to the base constructor.
        /// </summary>
        public ExpandDeformingAttributesComponent() : base(ParamInfos.ExpandDeformingAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is a single item, so SolveInstance runs once per incoming value and each
            // output receives exactly one number per run.
            pManager.AddParameter(new DeformingAttributesParam(ParamInfos.DeformingAttributes, GH_ParamAccess.item));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Every output uses item access, mirroring the single-item input.
            pManager.AddNumberParameter(ParamInfos.DeformingDataAngle.Name, ParamInfos.DeformingDataAngle.NickName, ParamInfos.DeformingDataAngle.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.DeformingDataAngle2.Name, ParamInfos.DeformingDataAngle2.NickName, ParamInfos.DeformingDataAngle2.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.DeformingDataCambering.Name, ParamInfos.DeformingDataCambering.NickName, ParamInfos.DeformingDataCambering.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.DeformingDataShortening.Name, ParamInfos.DeformingDataShortening.NickName, ParamInfos.DeformingDataShortening.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartPointOffsetX.Name, ParamInfos.StartPointOffsetX.NickName, ParamInfos.StartPointOffsetX.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartPointOffsetY.Name, ParamInfos.StartPointOffsetY.NickName, ParamInfos.StartPointOffsetY.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.StartPointOffsetZ.Name, ParamInfos.StartPointOffsetZ.NickName, ParamInfos.StartPointOffsetZ.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndPointOffsetX.Name, ParamInfos.EndPointOffsetX.NickName, ParamInfos.EndPointOffsetX.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndPointOffsetY.Name, ParamInfos.EndPointOffsetY.NickName, ParamInfos.EndPointOffsetY.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.EndPointOffsetZ.Name, ParamInfos.EndPointOffsetZ.NickName, ParamInfos.EndPointOffsetZ.Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DeformingAttributesGoo gooDeformingAttributes = null;
            // When no value arrives, or it cannot be converted, the method returns before any
            // SetData call, leaving all ten outputs empty for that iteration.
            if (!DA.GetData(ParamInfos.DeformingAttributes.Name, ref gooDeformingAttributes)) { return; }

            DeformingAttributes deformingAttributes = gooDeformingAttributes.Value;

            DA.SetData(ParamInfos.DeformingDataAngle.Name, deformingAttributes.DeformingData.Angle);
            DA.SetData(ParamInfos.DeformingDataAngle2.Name, deformingAttributes.DeformingData.Angle2);
            DA.SetData(ParamInfos.DeformingDataCambering.Name, deformingAttributes.DeformingData.Cambering);
            DA.SetData(ParamInfos.DeformingDataShortening.Name, deformingAttributes.DeformingData.Shortening);
            // The offsets are read as Dx, Dy and Dz from the start and end offset members and
            // written to the X, Y and Z outputs in that order.
            DA.SetData(ParamInfos.StartPointOffsetX.Name, deformingAttributes.StartPointOffset.Dx);
            DA.SetData(ParamInfos.StartPointOffsetY.Name, deformingAttributes.StartPointOffset.Dy);
            DA.SetData(ParamInfos.StartPointOffsetZ.Name, deformingAttributes.StartPointOffset.Dz);
            DA.SetData(ParamInfos.EndPointOffsetX.Name, deformingAttributes.EndPointOffset.Dx);
            DA.SetData(ParamInfos.EndPointOffsetY.Name, deformingAttributes.EndPointOffset.Dy);
            DA.SetData(ParamInfos.EndPointOffsetZ.Name, deformingAttributes.EndPointOffset.Dz);
        }

        /// <summary>
        /// Secondary exposure places the component in the second group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconExpandDeforming;
    }
}
