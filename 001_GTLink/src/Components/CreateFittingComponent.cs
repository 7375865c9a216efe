/*
 * Collects the inputs for fitting a father part to planes. Registration places the father part
 * first, then the base parameters, then optional lists of planes and of X and Y size intervals.
 * GetSolverInput converts the planes together with the interval lists through
 * GeometryRhino2Tekla.GetPlanes and stores the result in one FittingSolverInput. Only the base
 * attributes and the plane list decide EmptyInputs; the size lists are read without checking
 * whether they got data.
 */
using System.Collections.Generic;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Tekla.Structures.Model;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Types;
using ModelObject = Tekla.Structures.Model.ModelObject;
using Plane = Tekla.Structures.Model.Plane;

namespace GTLink.Components;

#nullable disable
/// <summary>
///     Component that creates a fitting between a parts and a plane.
/// </summary>
public class CreateFittingComponent : CreateBooleanComponent
{
    /// <summary>
    ///     Default constructor
    /// </summary>
    public CreateFittingComponent() : base(ParamInfos.FittingComponent) { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        /*
         * Faminputs
         */
        RegisterFatherInputParam(pManager, ParamInfos.FittingFatherPart);
        base.RegisterInputParams(pManager);
        
        /*
         * Inputs
         */
        pManager.AddPlaneParameter(ParamInfos.Plane.Name, ParamInfos.Plane.NickName, ParamInfos.Plane.Description,
            GH_ParamAccess.list);
        pManager.Param(pManager.ParamCount - 1).Optional = true;
        // The interval lists travel alongside the plane list, and GetPlanes decides how each plane
        // is paired with an interval.
        pManager.AddIntervalParameter(ParamInfos.PlaneXSize.Name, ParamInfos.PlaneXSize.NickName, ParamInfos.PlaneXSize.Description,
            GH_ParamAccess.list);
        pManager.Param(pManager.ParamCount - 1).Optional = true;
        pManager.AddIntervalParameter(ParamInfos.PlaneYSize.Name, ParamInfos.PlaneYSize.NickName, ParamInfos.PlaneYSize.Description,
            GH_ParamAccess.list);
        pManager.Param(pManager.ParamCount - 1).Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        /*
         * Faminputs
         */
        RegisterFatherOutputParam(pManager, ParamInfos.FittingFatherPart);
        /*
         * Outputs
         */
        RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaFitting);

        base.RegisterOutputParams(pManager);
    }

    protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
    {
        var result = new SolverInputs();

        /*
         * Create solver input
         */
        var solverInput = new FittingSolverInput();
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

        // Size in x
        var xSizes = new List<GH_Interval>();
        // The result of GetDataList is ignored, so an unconnected size input just leaves an empty
        // list.
        DA.GetDataList(ParamInfos.PlaneXSize.Name, xSizes);

        // Size in y
        var ySizes = new List<GH_Interval>();
        DA.GetDataList(ParamInfos.PlaneYSize.Name, ySizes);

        // Unlike the cut plane component, the X and Y intervals are passed on instead of null.
        IList<Plane> planes = GeometryRhino2Tekla.GetPlanes(planesParamValues, xSizes, ySizes);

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

    protected override Bitmap Icon => Resources.FitPartEnd;

    #endregion
}
