/*
 * Splits a Tekla position value into its three enum settings (plane, rotation, depth) and their
 * three offsets. SolveInstance unwraps the single position input and writes each field to the
 * output registered under the matching ParamInfos name. If the input is missing, nothing is set.
 */
using Grasshopper.Kernel;


namespace GTLink.Components
{
    public class ExpandPositionComponent : TeklaComponentBase
    {
        public ExpandPositionComponent() : base(Tools.ParamInfos.ExpandPositionComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Types.PositionParam(Tools.ParamInfos.Position));
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Each enum output is paired with its offset output in registration order: plane,
            // rotation, then depth.
            pManager.AddParameter(new Types.EnumParam<Tekla.Structures.Model.Position.PlaneEnum>(Tools.ParamInfos.PositionPlaneOutput));
            // The plane and depth offsets go through the distance parameter, which by its type
            // converts Tekla distances to Rhino units.
            pManager.AddParameter(new Types.Param_DistanceTeklaToRhino(Tools.ParamInfos.PositionPlaneOffset));

            pManager.AddParameter(new Types.EnumParam<Tekla.Structures.Model.Position.RotationEnum>(Tools.ParamInfos.PositionRotationOutput));
            // The rotation offset is a plain number with no unit conversion, unlike the two
            // distance offsets.
            pManager.AddNumberParameter(Tools.ParamInfos.PositionRotationOffset.Name, Tools.ParamInfos.PositionRotationOffset.NickName, Tools.ParamInfos.PositionRotationOffset.Description);

            pManager.AddParameter(new Types.EnumParam<Tekla.Structures.Model.Position.DepthEnum>(Tools.ParamInfos.PositionDepthOutput));
            pManager.AddParameter(new Types.Param_DistanceTeklaToRhino(Tools.ParamInfos.PositionDepthOffset));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Types.PositionGoo goo_position = null;
            // Returns with no outputs set when the position input is missing or cannot be read.
            if (!DA.GetData(Tools.ParamInfos.Position.Name, ref goo_position))
                return;

            // Unwraps the goo to reach the position fields.
            var position = goo_position.Value;

            // Outputs are set by name, so their order here does not need to match the registration
            // order.
            DA.SetData(Tools.ParamInfos.PositionPlaneOutput.Name, position.Plane);
            DA.SetData(Tools.ParamInfos.PositionRotationOutput.Name, position.Rotation);
            DA.SetData(Tools.ParamInfos.PositionDepthOutput.Name, position.Depth);

            // The raw offsets are handed to their parameters, and the distance parameters handle
            // any unit conversion.
            DA.SetData(Tools.ParamInfos.PositionPlaneOffset.Name, position.PlaneOffset);
            DA.SetData(Tools.ParamInfos.PositionRotationOffset.Name, position.RotationOffset);
            DA.SetData(Tools.ParamInfos.PositionDepthOffset.Name, position.DepthOffset);
        }

        /// <summary>
        /// Places the component in the tertiary exposure group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconExpandPosition;
    }
}
