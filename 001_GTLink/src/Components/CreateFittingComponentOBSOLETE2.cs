/*
 * Converts Grasshopper planes, with optional X and Y size intervals, into Tekla planes used to fit
 * a father part, in a component hidden from the toolbar. Inputs are registered as the father part,
 * the base class's shared inputs, a plane list and two interval lists, all optional here.
 * GetSolverInput treats a missing plane list as empty input but accepts missing size lists. It
 * then hands planes and sizes together to GeometryRhino2Tekla.GetPlanes and returns one
 * FittingSolverInput inside a SolverInputs collection.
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
    /// <summary>
    /// Fits a father part to planes.
    /// </summary>
    public class CreateFittingComponentOBSOLETE2 : CreateBooleanComponent
    {
        public CreateFittingComponentOBSOLETE2() : base(ParamInfos.FittingComponent) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.FitPartEnd;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterFatherInputParam(pManager, ParamInfos.FittingFatherPart);
            base.RegisterInputParams(pManager);
            pManager.AddPlaneParameter(ParamInfos.Plane.Name, ParamInfos.Plane.NickName, ParamInfos.Plane.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            // The X and Y size lists are interval inputs that travel with the plane list into the
            // converter. How they pair with the planes is decided by
            // GeometryRhino2Tekla.GetPlanes.
            pManager.AddIntervalParameter(ParamInfos.PlaneXSize.Name, ParamInfos.PlaneXSize.NickName, ParamInfos.PlaneXSize.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddIntervalParameter(ParamInfos.PlaneYSize.Name, ParamInfos.PlaneYSize.NickName, ParamInfos.PlaneYSize.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaFitting);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false);
            FittingSolverInput fittingSolverInput = new FittingSolverInput();
            // A false result marks the inputs empty, but the planes are still converted and added.
            if (!SetBooleanSolverInputAttributes(DA, fittingSolverInput))
                solverInputs.EmptyInputs = true;
            #region Input Parameters

            List<Plane> _planes = new List<Plane>();
            // Planes are the one required data here: a missing or empty list marks the inputs
            // empty.
            if (!(DA.GetDataList(ParamInfos.Plane.Name, _planes) && _planes.Any()))
                solverInputs.EmptyInputs = true;

            List<Grasshopper.Kernel.Types.GH_Interval> _planesXSize = new List<Grasshopper.Kernel.Types.GH_Interval>();
            // The result of Any is discarded, so a missing or empty X size list never marks the
            // inputs empty. The list goes on as it is, possibly empty.
            if (DA.GetDataList(ParamInfos.PlaneXSize.Name, _planesXSize))
                _ = _planesXSize.Any();

            List<Grasshopper.Kernel.Types.GH_Interval> _planesYSize = new List<Grasshopper.Kernel.Types.GH_Interval>();
            // Same handling as the X sizes: absence is tolerated and the list may reach the
            // converter empty.
            if (DA.GetDataList(ParamInfos.PlaneYSize.Name, _planesYSize))
                _ = _planesYSize.Any();
            #endregion

            // Unlike the cut-plane component, which passes null, the size lists are handed to the
            // converter along with the planes.
            IList<Tekla.Structures.Model.Plane> planes = GeometryRhino2Tekla.GetPlanes(_planes, _planesXSize, _planesYSize);
            fittingSolverInput.Planes = planes;
            solverInputs.Add(fittingSolverInput);
            return solverInputs;
        }
    }

}
