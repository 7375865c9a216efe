/*
 * Turns a tree of boundary geometry, or existing Tekla model objects, plus a tree of bend radii
 * into the solver input for bent plates. Boundaries are converted to Tekla contours, and each
 * radius branch becomes one list of radii. Shared part attributes are added by the base class. The
 * returned inputs are flagged empty when neither boundaries nor model objects arrive, and flagged
 * bad when fewer than two contours can be extracted.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class CreateBentPlateComponent : CreatePartComponent
    {
        /// <summary>
        /// Both constructors pass the plate defaults to the base class, so common part attributes
        /// start from plate values.
        /// </summary>
        public CreateBentPlateComponent() : base(ParamInfos.CreateBentPlateComponent, DefaultAttributes.Plate) { }

        public CreateBentPlateComponent(GH_InstanceDescription info) : base(info, DefaultAttributes.Plate) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(ParamInfos.BentPlateBoundaries.Name, ParamInfos.BentPlateBoundaries.NickName, ParamInfos.BentPlateBoundaries.Description, GH_ParamAccess.tree);
            // Boundaries are optional because model objects fed through the base inputs can stand
            // in for them; only the absence of both marks the inputs as empty.
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddNumberParameter(ParamInfos.BentPlateRadius.Name, ParamInfos.BentPlateRadius.NickName, ParamInfos.BentPlateRadius.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBentPlate);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false, false);
            
            GH_Structure<GH_Goo<ModelObject>> _inputModelObjects = GetInputModelObjectGoos(DA);
            
            if (!DA.GetDataTree(ParamInfos.BentPlateBoundaries.Name, out GH_Structure<IGH_GeometricGoo> goo) || goo.DataCount == 0)
            {
                if (_inputModelObjects == null)
                    solverInputs.EmptyInputs = true;
            }

            DA.GetDataTree(ParamInfos.BentPlateRadius.Name, out GH_Structure<GH_Number> radius);

            if (_inputModelObjects != null)
            {
                // Output tree layout follows the model objects when present, otherwise the
                // boundary tree, so results line up with the branches that produced them.
                SetOutputStructure(_inputModelObjects);
            }
            else
            {
                bool isDeconstructedInput = true; // bent plate components always receive a list as their first input.
                SetOutputStructure(goo, isDeconstructedInput);
            }

            //generate contours
            IList<IList<Contour>> contourCollections = null;
            List<IList<double>> radiusCollections = null;

            // Each collection holds the contours extracted from one group of boundaries, limited
            // by the component's control point count and millimetre tolerance.
            contourCollections = GeometryRhino2Tekla.GetContours(goo, true, MaxControlPointCount, ToleranceMm);

            // A bent plate needs at least two faces, so one surface that yields a single contour
            // in the first collection is rejected here.
            if (goo.DataCount > 0 && (!contourCollections.Any() || contourCollections[0].Count < 2))
            {
                // A null first item is treated as missing input, which gives a remark rather than
                // a warning.
                if (goo.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, ParamInfos.BentPlateBoundaries.Name + " input is null or invalid.");
                    solverInputs.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to extract enough contours from supplied boundaries. To create a Bent Plate, you need at least two contours/surfaces as a list input.");
                    solverInputs.BadInputs = true;
                }
            }

            //generate radius collections
            radiusCollections = new List<IList<double>>();
            // One list per radius branch, in tree order, so radius branch n is paired with contour
            // collection n by the solver.
            foreach (var branch in radius.Branches)
            {
                var radii = branch.Select(r => r.Value).ToList();
                radiusCollections.Add(radii);
            }

            // ModelObjects stays null when no model objects were supplied, which marks this as a
            // create-from-geometry request.
            BentPlateSolverInput solverInput = new BentPlateSolverInput
            {
                ModelObjects = _inputModelObjects?.Select(g => g.Value).ToList(),
                ContourCollections = contourCollections,
                RadiusCollections = radiusCollections,
            };

            // Adds the shared part attributes read from the base class inputs.
            SetPartSolverInputAttributes(DA, solverInput);

            solverInputs.Add(solverInput);
            return solverInputs;
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => GTLink.Properties.Resources.BentePlateFaces;
    }
}
