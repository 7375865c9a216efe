/*
 * Builds the input for attaching operative parts to a father part as a Tekla boolean add.
 * Registration puts the father part first, then the base parameters, then the list of operative
 * parts. GetSolverInput packs the base attributes and these parts into one BooleanAddSolverInput,
 * with DeleteOperativeParts set to true. Missing base attributes or an empty part list only raise
 * the EmptyInputs flag; the input is still added to the result.
 */
using System.Collections.Generic;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using Tekla.Structures.Model;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Drawing;
using System.Linq;
using ModelObject = Tekla.Structures.Model.ModelObject;

namespace GTLink.Components;

/// <summary>
///     Component that add two parts.
/// </summary>
public class CreateBooleanAddComponent : CreateBooleanComponent
{
    /// <summary>
    ///     Default constructor
    /// </summary>
    public CreateBooleanAddComponent() : base(ParamInfos.BooleanAddComponent) { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        /*
         * Faminputs
         */
        RegisterFatherInputParam(pManager, ParamInfos.AttachingFatherPart);
        base.RegisterInputParams(pManager);
        
        /*
         * Inputs
         */
        pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.AttachingOperativePart, GH_ParamAccess.list,
            new []{ typeof(Part) }));
        // Left optional so that an empty list reaches GetSolverInput and is handled there through
        // EmptyInputs.
        pManager.Param(pManager.ParamCount - 1).Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        /*
         * Faminputs
         */
        RegisterFatherOutputParam(pManager, ParamInfos.AttachingFatherPart);
        /*
         * Outputs
         */
        RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBooleanAdd);
        base.RegisterOutputParams(pManager);
    }

    protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
    {
        var result = new SolverInputs();

        /* Base solver input class*/
        /*
         * INPUT 0: BooleanPart --> FatherPart
         */
        var solverInput = new BooleanAddSolverInput();

        if (!SetBooleanSolverInputAttributes(DA, solverInput))
        {
            result.EmptyInputs = true;
        }

        // Operative parts
        var operativeParts = new List<GH_Goo<ModelObject>>();
        if (!DA.GetDataList(ParamInfos.AttachingOperativePart.Name, operativeParts) ||
            !operativeParts.Any())
        {
            result.EmptyInputs = true;
        }

        // Delete operative part option
        bool deleteOperativePart = true;
        
        // Cast<Part> throws if a value is not a Part; the parameter is declared with Part as its
        // only accepted type.
        var parts = operativeParts.Select(b => b.Value).Cast<Part>().ToList();

        solverInput.OperativeParts = parts;
        // Always true here, as this component has no input to change it.
        solverInput.DeleteOperativeParts = deleteOperativePart;
        result.Add(solverInput);

        return result;
    }
    
    /// <summary>
    ///     Exposure override for this component.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;

    #region Component attributes and properties

    protected override Bitmap Icon => Resources.AttachToPart;

    #endregion
}
