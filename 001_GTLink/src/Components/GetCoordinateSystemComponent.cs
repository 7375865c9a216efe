/*
 * Returns two planes for each Tekla model object, one in the current work plane's coordinates and
 * one in global coordinates. Assemblies are replaced by their main part, and control points get a
 * coordinate system built from their point alone. The global plane is found by sending the local
 * origin and axes through the work plane's to-global matrix. Optional Z alignment only applies to
 * beams, polybeams, spiral beams and breps.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Plane = Rhino.Geometry.Plane;

namespace GTLink.Components
{
    public class GetCoordinateSystemComponent : DeconstructModelObjectBaseComponent
    {
        public GetCoordinateSystemComponent() : base(ParamInfos.GetCoordinateSystemComponent) { }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);
            base.RegisterInputParams(pManager);
            // Optional boolean input that starts as true.
            pManager.AddParameter(new Types.Param_DoubleClickBoolean(ParamInfos.AlignWithZ, true));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(ParamInfos.GlobalPlane.Name, ParamInfos.GlobalPlane.NickName, ParamInfos.GlobalPlane.Description, GH_ParamAccess.list);
            pManager.AddPlaneParameter(ParamInfos.LocalPlane.Name, ParamInfos.LocalPlane.NickName, ParamInfos.LocalPlane.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            List<Plane> localPlanes = new List<Plane>();
            List<Plane> globalPlanes = new List<Plane>();

            bool alignZ = true;
            // If nothing is read, alignZ keeps its local value of true.
            DA.GetData(ParamInfos.AlignWithZ.Name, ref alignZ);
            // The work plane matrix is read once per solve and used for every object.
            var wpMatrix = ModelInteractor.Model.GetWorkPlaneHandler().GetCurrentTransformationPlane().TransformationMatrixToGlobal;

            for (int i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];
                var castToAssembly = obj as Assembly;
                if (castToAssembly != null)
                    obj = castToAssembly.GetMainPart() ?? obj;
                // Z alignment applies only to these types; any other object keeps its plane
                // unaligned even when the input is true.
                bool alignZForObject = alignZ && (obj is Beam || obj is PolyBeam || obj is SpiralBeam || obj is Brep);
                CoordinateSystem localCordSys;
                if (obj is ControlPoint)
                {
                    // A control point's plane has its point as origin and the default axes of a
                    // new CoordinateSystem.
                    localCordSys = new CoordinateSystem { Origin = (obj as ControlPoint).Point };
                }
                else
                {
                    localCordSys = obj.GetCoordinateSystem();
                }

                var globalCordSys = new CoordinateSystem();
                // The local coordinates are mapped through the work plane's to-global matrix.
                globalCordSys.Origin = wpMatrix.Transform(localCordSys.Origin);
                // Transforming the axis as a point and subtracting the transformed origin removes
                // the translation. For example, a pure shift of (100,0,0) maps axis (1,0,0) to
                // (101,0,0); subtracting (100,0,0) gives (1,0,0) again.
                globalCordSys.AxisX = new Vector(wpMatrix.Transform((Point)localCordSys.AxisX) - wpMatrix.Transform(new Point()));
                globalCordSys.AxisY = new Vector(wpMatrix.Transform((Point)localCordSys.AxisY) - wpMatrix.Transform(new Point()));

                var localPlane = localCordSys.GetRhinoPlane(alignZForObject);
                var globalPlane = globalCordSys.GetRhinoPlane(alignZForObject);

                localPlanes.Add(localPlane);
                globalPlanes.Add(globalPlane);
            }

            // Both lists are index-aligned with the input objects.
            DA.SetDataList(ParamInfos.GlobalPlane.Name, globalPlanes);
            DA.SetDataList(ParamInfos.LocalPlane.Name, localPlanes);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconGetCoordinateSystem;
    }
}
