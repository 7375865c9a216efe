/*
 * Grasshopper component that turns a beam axis vector and an optional up vector into a rotation
 * angle in degrees. The angle comes from GeometryHelper.GetNeededTeklaRotationAngleDeg.
 * SolveInstance reads both inputs by name and passes them to that helper. If the result is
 * infinite or NaN, it outputs 0 and posts an error instead.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Properties;
using System.Drawing;

namespace GTLink.Components
{
    public class CalculateRotationComponent : TeklaComponentBase
    {
        public CalculateRotationComponent() : base(ParamInfos.CalculateRotationComponent)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter(
                ParamInfos.BeamAxis.Name, ParamInfos.BeamAxis.NickName, ParamInfos.BeamAxis.Description, GH_ParamAccess.item);

            pManager.AddVectorParameter(
                ParamInfos.OrientationUpVector.Name,
                ParamInfos.OrientationUpVector.NickName,
                ParamInfos.OrientationUpVector.Description,
                GH_ParamAccess.item,
                Vector3d.ZAxis);
            // Only the up-vector input is optional; its persistent default is the Vector3d.ZAxis
            // passed in the line above.
            pManager[pManager.ParamCount - 1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(ParamInfos.BeamRotationAngle.Name, ParamInfos.BeamRotationAngle.NickName, ParamInfos.BeamRotationAngle.Description, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d teklaDirection = Vector3d.Unset;
            Vector3d upVector = Vector3d.Unset;
            if (!DA.GetData(ParamInfos.BeamAxis.Name, ref teklaDirection)) return;
            // The return value is ignored because the input is optional; if no value arrives,
            // upVector stays Vector3d.Unset and is handed to the helper as is.
            DA.GetData(ParamInfos.OrientationUpVector.Name, ref upVector);

            var rotationDegrees = GeometryHelper.GetNeededTeklaRotationAngleDeg(teklaDirection, upVector); //Degrees

            // A non-finite angle is replaced by 0 so downstream components still get a number. Per
            // the message text, this happens when the up vector lies along the beam axis.
            if (rotationDegrees == double.NegativeInfinity || rotationDegrees == double.PositiveInfinity || double.IsNaN(rotationDegrees))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The required rotation was out of bounds. Check that the desired up-direction isn't along the beam centerline. Setting the output angle to 0.0 degrees.");
                DA.SetData(ParamInfos.BeamRotationAngle.Name, 0);
                return;
            }
            DA.SetData(ParamInfos.BeamRotationAngle.Name, rotationDegrees);
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override Bitmap Icon => Resources.IconBeamAngle;
    }
}
