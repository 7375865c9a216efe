/*
 * Turns Grasshopper planes into Tekla planes that cut a father part, in a component hidden from
 * the toolbar. Inputs are registered as the father part, the base class's shared inputs, an
 * optional plane list and an optional flip flag. GetSolverInput reads these by name and converts
 * the planes without size limits. It can reverse each plane's Y axis, then passes one
 * CutPlaneSolverInput back inside a SolverInputs collection.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Plane = Grasshopper.Kernel.Types.GH_Plane;

namespace GTLink.Components
{
    public class CreateCutPlaneComponentOBSOLETE : CreateBooleanComponent
    {
        public CreateCutPlaneComponentOBSOLETE() : base(ParamInfos.CutPlaneComponent) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.CutPartWithLine;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterFatherInputParam(pManager, ParamInfos.CuttingFatherPart);
            base.RegisterInputParams(pManager);
            pManager.AddPlaneParameter(ParamInfos.Plane.Name, ParamInfos.Plane.NickName, ParamInfos.Plane.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddBooleanParameter(ParamInfos.FlipPlane.Name, ParamInfos.FlipPlane.NickName, ParamInfos.FlipPlane.Description, GH_ParamAccess.item, false);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaCutPlane);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false);
            CutPlaneSolverInput cutPlaneSolverInput = new CutPlaneSolverInput();
            // A false result marks the inputs empty, yet the planes are still converted and added.
            if (!SetBooleanSolverInputAttributes(DA, cutPlaneSolverInput))
                solverInputs.EmptyInputs = true;
            #region Input Parameters

            List<Plane> _planes = new List<Plane>();
            // A missing or empty plane list also marks the inputs empty.
            if (!(DA.GetDataList(ParamInfos.Plane.Name, _planes) && _planes.Any()))
                solverInputs.EmptyInputs = true;

            bool flipPlane = false;
            DA.GetData(ParamInfos.FlipPlane.Name, ref flipPlane);
            #endregion

            // Both size arguments are null, so no X or Y extents are supplied for cut planes.
            IList<Tekla.Structures.Model.Plane> planes = GeometryRhino2Tekla.GetPlanes(_planes, null, null);

            // Negating AxisY turns each plane's Y direction around, for example (0,0,1) becomes
            // (0,0,-1). The list items are changed in place, so the flipped planes are the ones
            // stored below.
            if (flipPlane)
            {
                foreach (Tekla.Structures.Model.Plane pl in planes)
                {
                    pl.AxisY = (-1 * pl.AxisY);
                }
            }

            cutPlaneSolverInput.Planes = planes;
            solverInputs.Add(cutPlaneSolverInput);
            return solverInputs;
        }
    }

}
