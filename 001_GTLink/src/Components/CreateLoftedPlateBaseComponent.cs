/*
 * Grasshopper component base that turns a tree of curve geometry, or existing Tekla model objects,
 * into lofted plate solver input. Inputs are registered first, and GetSolverInput later reads them
 * back by name. The output tree shape follows the model objects when any are given, otherwise the
 * curve tree. Curves are converted through GeometryRhino2Tekla, and failed conversions are
 * reported as warnings or errors. Face types, model objects, converted curves and the base part
 * attributes are then bundled into a single LoftedPlateSolverInput.
 */
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Tekla.Structures.Model;
using Rhino.Geometry;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using System;
using System.Collections.Generic;
using System.Linq;
using GTLink.Properties;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using LoftedPlateFaceTypeEnum = Tekla.Structures.Model.LoftedPlate.LoftedPlateFaceTypeEnum;

namespace GTLink.Components
{
    public class CreateLoftedPlateBaseComponent : CreatePartComponent
    {
        public CreateLoftedPlateBaseComponent(GH_InstanceDescription info, PartAttributes defaultAttributes) : base(info, defaultAttributes) { }
        public CreateLoftedPlateBaseComponent(GH_InstanceDescription info) : base(info, DefaultAttributes.Plate) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(
                ParamInfos.LoftedPlateBaseCurves.Name,
                ParamInfos.LoftedPlateBaseCurves.NickName,
                ParamInfos.LoftedPlateBaseCurves.Description,
                GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new EnumParam<LoftedPlateFaceTypeEnum>(
                ParamInfos.LoftedPlateFaceTypes, GH_ParamAccess.tree, LoftedPlateFaceTypeEnum.FACETYPE_SMOOTH));
            pManager[pManager.ParamCount - 1].Optional = true;

            // Base inputs come after the two above. Each Optional flag targets ParamCount - 1
            // right after its own Add call.
            base.RegisterInputParams(pManager);
        }
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var solverInputs = new SolverInputs(false, false);
            var objects = GetInputModelObjectGoos(DA);
            if (!DA.GetDataTree(ParamInfos.LoftedPlateBaseCurves.Name, out GH_Structure<IGH_GeometricGoo> curveGoosNxT) || curveGoosNxT.DataCount == 0)
            {
                if (objects == null) solverInputs.EmptyInputs = true;
            }
            DA.GetDataTree(ParamInfos.LoftedPlateFaceTypes.Name, out GH_Structure<GH_Integer> faceTypeGoosNxT);

            if (objects != null)
                SetOutputStructure(objects, false);
            else
            {
                // With no model objects, the output shape follows the curve tree, with curve
                // extraction enabled.
                const bool useExtractCurve = true;
                SetOutputStructure(curveGoosNxT, useExtractCurve);
            }


            var loftedPlateInput = GeometryRhino2Tekla.GetLoftedPlateInput(curveGoosNxT, MaxControlPointCount, ToleranceMm);
            // Fewer than two curves in the first converted set cannot form a loft. A null first
            // item is only a warning and counts as empty input. Any other geometry that fails
            // conversion is an error and counts as bad input.
            if (curveGoosNxT.DataCount > 0 && (!loftedPlateInput.Any() || loftedPlateInput[0].Count < 2))
            {
                if (curveGoosNxT.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ParamInfos.LoftedPlateBaseCurves.Name + " input is null or invalid.");
                    solverInputs.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to extract curves from supplied geometries. To create a Lofted Plate, you need at least two curves as a list input.");
                    solverInputs.BadInputs = true;
                }
            }

            var faceTypes = faceTypeGoosNxT.Select(t => t.ObjectToEnumValue<LoftedPlateFaceTypeEnum>().GetValueOrDefault()).ToList();

            // The null-conditional operator keeps ModelObjects null when no objects were supplied.
            var solverInput = new LoftedPlateSolverInput { ModelObjects = objects?.Select(g => g.Value).ToList(), BaseCurvesCollection = loftedPlateInput, FaceTypes = faceTypes };
            SetPartSolverInputAttributes(DA, solverInput);
            solverInputs.Add(solverInput);
            return solverInputs;
        }
    }
}
