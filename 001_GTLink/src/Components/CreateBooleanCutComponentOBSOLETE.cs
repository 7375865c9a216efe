/*
 * Builds the solver input for cutting a father part with operative parts as Boolean cuts, in a
 * component hidden from the toolbar. Inputs are registered as the father part, the base class's
 * shared inputs, an optional operative list and an optional delete flag. GetSolverInput reads
 * these by name and unwraps any Boolean parts to their operative parts. It then fills one
 * BooleanPartSolverInput and returns it inside a SolverInputs collection.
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
    /// Cuts a father part with operative parts as Boolean cuts.
    /// </summary>
    public class CreateBooleanCutComponentOBSOLETE : CreateBooleanComponent
    {
        public CreateBooleanCutComponentOBSOLETE() : base(ParamInfos.BooleanCutComponent) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.CutPartWithAnotherPart;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterFatherInputParam(pManager, ParamInfos.CuttingFatherPart);
            base.RegisterInputParams(pManager);
            // Accepts plain parts or existing Boolean parts. Boolean parts are unwrapped to their
            // operative part in GetSolverInput.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.CuttingOperativePart, GH_ParamAccess.list, typeof(Tekla.Structures.Model.Part), typeof(Tekla.Structures.Model.BooleanPart)));
            pManager[pManager.ParamCount - 1].Optional = true;
            // Defaults to false, so operative parts are kept unless the user sets the flag.
            pManager.AddBooleanParameter(ParamInfos.DeleteOperativePart.Name, ParamInfos.DeleteOperativePart.NickName, ParamInfos.DeleteOperativePart.Description, GH_ParamAccess.item, false);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBooleanCutPart);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false);

            BooleanPartSolverInput boolSolverInput = new BooleanPartSolverInput();
            // A false result marks the inputs empty, yet the solver input is still filled and
            // added.
            if (!SetBooleanSolverInputAttributes(DA, boolSolverInput))
                solverInputs.EmptyInputs = true;


            List<Grasshopper.Kernel.Types.GH_Goo<ModelObject>> _operativeParts = new List<Grasshopper.Kernel.Types.GH_Goo<ModelObject>>();
            // An absent or empty operative list also marks the inputs empty, even when the
            // attribute read succeeded.
            if (!(DA.GetDataList(ParamInfos.CuttingOperativePart.Name, _operativeParts) && _operativeParts.Any()))
                solverInputs.EmptyInputs = true;

            // The false starting value matches the registered default for this input.
            bool deleteOperativeParts = false;
            DA.GetData(ParamInfos.DeleteOperativePart.Name, ref deleteOperativeParts);

            // A BooleanPart contributes its OperativePart, so an earlier cut can be passed in and
            // its cutting body reused. Anything else must already be a Part, or Cast throws.
            var parts = _operativeParts.Select((o) => o.Value is BooleanPart ? (o.Value as BooleanPart).OperativePart : o.Value).Cast<Part>().ToList();
            boolSolverInput.OperativeParts = parts;
            boolSolverInput.DeleteOperativeParts = deleteOperativeParts;
            solverInputs.Add(boolSolverInput);
            return solverInputs;
        }
    }

}
