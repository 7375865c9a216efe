/*
 * Turns each Tekla model object in the input list into Rhino Breps and writes them to a tree
 * output, one branch per object. SolveInstance reads the solid creation type and falls back to
 * NORMAL. It then asks GeometryTekla2Rhino.GetBreps for each object's geometry, keeps only the
 * valid Breps and appends them under the target path extended by the object's index.
 * _brepParamIndex is stored when the outputs are registered, and SolveInstance uses it to address
 * that output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.Solid;
using ModelObject = Tekla.Structures.Model.ModelObject;

namespace GTLink.Components;

/// <summary>
///     Component that converts a Tekla object to Rhino geometry
/// </summary>
public class ConvertToBrepComponent : DeconstructModelObjectBaseComponent
{
    private bool _recursive;
    private int _brepParamIndex;

    /// <summary>
    ///     Default constructor
    /// </summary>
    public ConvertToBrepComponent() : base(ParamInfos.ConvertToBrepComponent) { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, new Type[] {typeof(ModelObject)});
        pManager.AddParameter(new EnumParam<SolidCreationTypeEnum>(ParamInfos.SolidCreationType, GH_ParamAccess.item,
            SolidCreationTypeEnum.NORMAL));
        // Optional, so an unconnected input is not an error; the value then resolves to NORMAL
        // through the default and the fallback in SolveInstance.
        pManager.Param(pManager.ParamCount - 1).Optional = true;
        base.RegisterInputParams(pManager);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        // Base outputs are registered first, so the Brep output comes after them and its index is
        // stored rather than assumed.
        base.RegisterOutputParams(pManager);

        _brepParamIndex = pManager.AddBrepParameter(ParamInfos.SolidBrep.Name, ParamInfos.SolidBrep.NickName,
            ParamInfos.SolidBrep.Description, GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
    {
        var iteration = DA.Iteration;

        object solidCreationTypeObj = null;
        DA.GetData(ParamInfos.SolidCreationType.Name, ref solidCreationTypeObj);

        // A value that the helper cannot turn into the enum comes back as null and is replaced by
        // NORMAL.
        var solidCreationType =
            EnumHelpers.ObjectToEnumValue<SolidCreationTypeEnum>(solidCreationTypeObj) ??
            SolidCreationTypeEnum.NORMAL;

        var outputTree = new GH_Structure<GH_Brep>();

        for (var i = 0; i < objects.Count; i++)
        {
            var modelObject = objects[i];

            var geometryList = GeometryTekla2Rhino
                .GetBreps(modelObject, solidCreationType, _splitComponents, _recursive, true)
                .Where(b => b.IsValid)
                .Select(b => new GH_Brep(b))
                .ToList();

            // Empty when GetBreps returned nothing or every Brep it returned failed IsValid.
            if (!geometryList.Any())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    $"Couldn't convert {modelObject.GetType().ToShortString()} to Brep.");
                // A single null keeps a branch for this object, so branch indices still match
                // input positions.
                geometryList = new List<GH_Brep> {null};
            }

            // For a target path {0;1} and the third object (i = 2), the Breps go to {0;1;2}.
            var path = DA.ParameterTargetPath(_brepParamIndex).AppendElement(i);
            outputTree.AppendRange(geometryList, path);
        }

        // Set message to output the solid creation method
        Message = Enum.IsDefined(typeof(SolidCreationTypeEnum), solidCreationType)
            ? EnumHelpers.ToTitleCase(solidCreationType.ToString())
            : "[Invalid solid type]";

        // Set output
        DA.SetDataTree(_brepParamIndex, outputTree);
    }

    /// <summary>
    ///     Exposure override for this component.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    #region Component attributes and properties

    /// <summary>
    /// Passed to GetBreps on every solve; nothing in this class changes it.
    /// </summary>
    private bool _splitComponents = true;

    protected override Bitmap Icon => Resources.ModelObjectBrep;

    #endregion
}
