/*
 * Collects the inputs for cutting a father part with one or more operative parts. Registration
 * puts the father part first, then the base parameters, then the optional operative part list
 * (Part or BooleanPart) and a delete flag. GetSolverInput fills one BooleanPartSolverInput,
 * replacing any BooleanPart with its OperativePart so the solver receives plain parts. Failing
 * base attributes or an empty list set EmptyInputs without stopping the rest of the method.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using GTLink.Types;
using Rhino.Geometry;
using Tekla.Structures.Model;
using GTLink.Properties;
using GTLink.Tools;
using Grasshopper.Kernel.Types;
using System.Drawing;
using System.Linq;
using ModelObject = Tekla.Structures.Model.ModelObject;

namespace GTLink.Components;
#nullable disable
/// <summary>
///     Component that creates a boolean cut between a two parts
/// </summary>
public class CreateBooleanCutComponent : CreateBooleanComponent
{
    /// <summary>
    ///     Default constructor
    /// </summary>
    public CreateBooleanCutComponent() : base(ParamInfos.BooleanCutComponent) { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        /*
         * Faminputs
         */
        RegisterFatherInputParam(pManager, ParamInfos.CuttingFatherPart);
        base.RegisterInputParams(pManager);
        
        /*
         * Inputs
         */
        pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.CuttingOperativePart, GH_ParamAccess.list,
            new []{ typeof(Part), typeof(BooleanPart) }));
        pManager.Param(pManager.ParamCount - 1).Optional = true;
        pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.DeleteOperativePart, GH_ParamAccess.item, false));
        pManager.Param(pManager.ParamCount - 1).Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        /*
         * Faminputs
         */
        RegisterFatherOutputParam(pManager, ParamInfos.CuttingFatherPart);
        /*
         * Outputs
         */
        RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBooleanCut);
        base.RegisterOutputParams(pManager);
    }

    protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
    {
        var result = new SolverInputs();

        /* Base solver input class*/
        /*
         * INPUT 0: BooleanPart --> FatherPart
         */
        var solverInput = new BooleanPartSolverInput();

        if (!SetBooleanSolverInputAttributes(DA, solverInput))
        {
            result.EmptyInputs = true;
        }

        var operativeParts = new List<GH_Goo<ModelObject>>();
        if (!DA.GetDataList(ParamInfos.CuttingOperativePart.Name, operativeParts) ||
            !operativeParts.Any())
        {
            // The method carries on after this flag, so an empty list becomes an empty
            // OperativeParts.
            result.EmptyInputs = true;
        }

        // Delete operative part option
        bool deleteOperativePart = false;
        // GetData leaves the false default in place when the input has no value.
        DA.GetData(ParamInfos.DeleteOperativePart.Name, ref deleteOperativePart);

        // For inputs [beam, cut] where cut is a BooleanPart, the list becomes [beam,
        // cut.OperativePart]; any other value that is not a Part makes Cast<Part> throw.
        var parts = operativeParts.Select(o => o.Value is BooleanPart ? (o.Value as BooleanPart).OperativePart : o.Value).Cast<Part>().ToList();

        solverInput.OperativeParts = parts;
        solverInput.DeleteOperativeParts = deleteOperativePart;

        result.Add(solverInput);

        return result;
    }

    /// <summary>
    /// Only forwards to the base implementation.
    /// </summary>
    protected override void AfterSolveInstance()
    {
        base.AfterSolveInstance();
    }

    /// <summary>
    ///     Exposure override for this component.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;

    #region Component attributes and properties
    
    protected override Bitmap Icon => Resources.CutPartWithAnotherPart;

    #endregion
}
