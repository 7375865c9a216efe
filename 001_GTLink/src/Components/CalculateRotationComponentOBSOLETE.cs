/*
 * Hidden component that computes a beam rotation angle inline. It takes a perpendicular of a world
 * reference axis as the zero direction, projects the up vector into the plane normal to the beam,
 * and measures the angle between the two around the beam axis. The result is converted from
 * radians to degrees.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using GTLink.Properties;
using GTLink.Tools;
using Rhino.Geometry;
using Tekla.Structures.Geometry3d;
using Point3d = Rhino.Geometry.Point3d;
using Vector3d = Rhino.Geometry.Vector3d;

namespace GTLink.Components
{
    public class CalculateRotationComponentOBSOLETE : TeklaComponentBase
    {
        public CalculateRotationComponentOBSOLETE()
            : base(ParamInfos.CalculateRotationComponent)
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter(ParamInfos.BeamAxis.Name, ParamInfos.BeamAxis.NickName, ParamInfos.BeamAxis.Description, GH_ParamAccess.item);
            pManager.AddVectorParameter(ParamInfos.OrientationUpVector.Name, ParamInfos.OrientationUpVector.NickName, ParamInfos.OrientationUpVector.Description, GH_ParamAccess.item, Vector3d.ZAxis);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(ParamInfos.BeamRotationAngle.Name, ParamInfos.BeamRotationAngle.NickName, ParamInfos.BeamRotationAngle.Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d beamAxis = Rhino.Geometry.Vector3d.Unset;
            Vector3d orientationUpVector = Rhino.Geometry.Vector3d.Unset;

            if (!DA.GetData(ParamInfos.BeamAxis.Name, ref beamAxis))
            {
                return;
            }

            DA.GetData(ParamInfos.OrientationUpVector.Name, ref orientationUpVector);

            // The axis is unitized so the dot product below is a cosine, which makes the 0.999998
            // threshold an angle test.
            beamAxis.Unitize();

            Vector3d refVector = Vector3d.ZAxis;
            refVector.Unitize();

            // When the beam is within roughly 0.11 degrees of vertical, Z cannot give a usable
            // perpendicular, so X becomes the reference.
            if (Math.Abs(refVector * beamAxis) > 0.999998)
            {
                refVector = Vector3d.XAxis;
            }

            // (axis × ref) × axis keeps the part of ref perpendicular to the axis. For example,
            // with axis X and ref Z: X × Z = -Y, and -Y × X = Z.
            Vector3d refLateral = Vector3d.CrossProduct(Vector3d.CrossProduct(beamAxis, refVector), beamAxis);
            Vector3d sectionAxis = orientationUpVector;

            // Projecting onto the plane through the origin with the beam axis as its normal
            // removes the up vector's axial component. Only its in-section direction is then
            // compared.
            Transform projection = Transform.PlanarProjection(new Plane(new Point3d(0, 0, 0), beamAxis));
            sectionAxis.Transform(projection);

            // The plane overload measures the angle around the beam axis over a full turn (0 to
            // 2π), not just 0 to π. Multiplying by 180/π converts it to degrees.
            double angle = Vector3d.VectorAngle(refLateral, sectionAxis, new Plane(Point3d.Origin, beamAxis)) * 180.0 / Math.PI;
            DA.SetData(ParamInfos.BeamRotationAngle.Name, angle);
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Resources.IconBeamAngle;
    }
}
