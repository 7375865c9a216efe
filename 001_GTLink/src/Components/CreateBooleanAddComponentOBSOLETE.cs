/*
 * Builds the solver input for attaching operative parts to a father part as Boolean additions, in
 * a component hidden from the toolbar. Inputs are registered in the order father part, the base
 * class's shared inputs, then an optional operative part list. GetSolverInput reads them back by
 * name, fills one BooleanAddSolverInput and returns it inside a SolverInputs collection for the
 * base class to process.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Plane = Grasshopper.Kernel.Types.GH_Plane;

namespace GTLink.Components
{
    /// <summary>
    /// Attaches operative parts to a father part as Boolean additions.
    /// </summary>
    public class CreateBooleanAddComponentOBSOLETE : CreateBooleanComponent
    {
        public CreateBooleanAddComponentOBSOLETE() : base(ParamInfos.BooleanAddComponent) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.AttachToPart;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterFatherInputParam(pManager, ParamInfos.AttachingFatherPart);
            // Called between the father input and the operative list, so the shared inputs sit in
            // the middle of the component's input order.
            base.RegisterInputParams(pManager);
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.AttachingOperativePart, GH_ParamAccess.list, typeof(Tekla.Structures.Model.Part)));
            // Marked optional so that a missing list is not stopped at collection time and is
            // instead handled in GetSolverInput through EmptyInputs.
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBooleanAttachedPart);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false);

            BooleanAddSolverInput boolSolverInput = new BooleanAddSolverInput();
            // A false result from the shared attribute reader marks the inputs empty, but the
            // solver input is still filled and added below.
            if (!SetBooleanSolverInputAttributes(DA, boolSolverInput))
                solverInputs.EmptyInputs = true;


            List<Grasshopper.Kernel.Types.GH_Goo<ModelObject>> _operativeParts = new List<Grasshopper.Kernel.Types.GH_Goo<ModelObject>>();
            if (!(DA.GetDataList(ParamInfos.AttachingOperativePart.Name, _operativeParts) && _operativeParts.Any()))
                solverInputs.EmptyInputs = true;

            // This component has no delete input, so the operative parts are always flagged for
            // deletion.
            var deleteOperativeParts = true;
            // Cast<Part> throws InvalidCastException if any wrapped object is not a Part.
            var parts = _operativeParts.Select((b) => { return b.Value; }).Cast<Part>().ToList();
            boolSolverInput.OperativeParts = parts;
            boolSolverInput.DeleteOperativeParts = deleteOperativeParts;
            solverInputs.Add(boolSolverInput);
            return solverInputs;
        }
    }

}
