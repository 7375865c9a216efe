/*
 * Collects the inputs for cutting a father part with planes. Registration places the father part
 * first, then the base parameters, then an optional plane list and a flip flag. GetSolverInput
 * turns the Rhino planes into Tekla planes with GeometryRhino2Tekla.GetPlanes and can reverse each
 * one before storing the list in a CutPlaneSolverInput. Missing base attributes or no planes set
 * EmptyInputs, and the input is still added.
 */
using System.Collections.Generic;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Model;
using System.Drawing;
using System.Linq;
using ModelObject = Tekla.Structures.Model.ModelObject;
using Plane = Tekla.Structures.Model.Plane;

namespace GTLink.Components;

/// <summary>
///     Component that creates a cutplane with a part and a plane.
/// </summary>
public class CreateCutPlaneComponent : CreateBooleanComponent
{
    /// <summary>
    ///     Default constructor
    /// </summary>
    public CreateCutPlaneComponent() : base(ParamInfos.CutPlaneComponent) { }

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
        pManager.AddPlaneParameter(ParamInfos.Plane.Name, ParamInfos.Plane.NickName, ParamInfos.Plane.Description,
            GH_ParamAccess.list);
        pManager.Param(pManager.ParamCount - 1).Optional = true;
        pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.FlipPlane, GH_ParamAccess.item, false));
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
        RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaCutPlane);
        base.RegisterOutputParams(pManager);
    }

    protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
    {
        var result = new SolverInputs();

        /* Base solver input class*/
        /*
         * INPUT 0: BooleanPart --> FatherPart
         */
        var solverInput = new CutPlaneSolverInput();

        if (!SetBooleanSolverInputAttributes(DA, solverInput))
        {
            result.EmptyInputs = true;
        }

        // Planes
        var planesParamValues = new List<GH_Plane>();
        if (!DA.GetDataList(ParamInfos.Plane.Name, planesParamValues) ||
            !planesParamValues.Any())
        {
            result.EmptyInputs = true;
        }

        // Flip plane option
        bool flipPlane = false;
        // Stays false when the flip input is unconnected.
        DA.GetData(ParamInfos.FlipPlane.Name, ref flipPlane);

        // No X or Y size intervals are given here, unlike in the fitting component.
        IList<Plane> planes = GeometryRhino2Tekla.GetPlanes(planesParamValues, null, null);

        if (flipPlane)
        {
            foreach (var plane in planes)
            {
                // Negating AxisY while keeping AxisX reverses AxisX × AxisY, so each plane faces
                // the other way; for example (0,1,0) becomes (0,-1,0). The planes in the list are
                // changed in place before being stored.
                plane.AxisY = -1 * plane.AxisY;
            }
        }

        solverInput.Planes = planes;
        // Added even when EmptyInputs was set above.
        result.Add(solverInput);

        return result;
    }

    /// <summary>
    ///     Exposure override for this component.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;

    #region Component attributes and properties
    
    protected override Bitmap Icon => Resources.CutPartWithLine;

    #endregion
}
