/*
 * Gathers the inputs for a Tekla rebar set from Grasshopper and bundles them into one solver
 * input. The inputs are father parts, a tree of leg geometry, a tree of guidelines, per-item
 * attribute lists and trees, and close-shape flags. GetSolverInput calls
 * SetRebarSetSolverInputAttributes, which runs each Get… reader in turn. Along the way, curve
 * branches become Tekla contours and other geometry becomes faceted breps. The assembled input is
 * then checked for missing or mismatched data, and runtime warnings or errors are raised before it
 * is handed to the base class. Default attributes read at construction travel with the input next
 * to the user-supplied ones.
 */
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using GH = Grasshopper;
using GTModel = Tekla.Structures.Model;

namespace GTLink.Components
{
    /// <summary>
    /// Grasshopper component that creates Tekla rebar sets, built on the shared model-object
    /// creation base.
    /// </summary>
    public class CreateRebarSetComponent : CreateModelObjectComponent
    {
        /// <summary>
        /// Default attribute sets, stored once in the constructor and attached to every solver
        /// input this component builds.
        /// </summary>
        private Types.RebarAttributes _defaultRebarAttributes;
        private Types.LegSurfaceAttributes _defaultLegSurfaceAttributes;
        private Types.GuidelineAttributes _defaultGuideLineAttributes;

        public CreateRebarSetComponent() : base(ParamInfos.CreateRebarSetComponent)
        {
            DeleteOnInputModifications = false;
            DeleteOnInputModificationsVisible = true;

            // Reads the DefaultAttributes values at construction, so every later solve uses what
            // was stored here.
            _defaultRebarAttributes = DefaultAttributes.Rebar;
            _defaultLegSurfaceAttributes = DefaultAttributes.LegSurface;
            _defaultGuideLineAttributes = DefaultAttributes.GuideLine;
        }

        /// <summary>
        /// A surface branch whose first item is one of these types, or derives from one, is read as
        /// leg faces and converted to contours. Any other branch is read as leg surfaces and
        /// converted to faceted breps.
        /// </summary>
        readonly Type[] _legFaceInputTypes = new Type[]
        {
            typeof(GH.Kernel.Types.GH_Curve),
            typeof(GH.Kernel.Types.GH_Arc),
            typeof(GH.Kernel.Types.GH_Circle),
            typeof(GH.Kernel.Types.GH_Rectangle)
        };

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Types.TeklaModelObjectParam(ParamInfos.RebarFatherPart, GH.Kernel.GH_ParamAccess.list, new Type[] { typeof(GTModel.ModelObject) }));
            // Optional, so the component still solves without father parts; GetFatherObjects then
            // returns null.
            pManager.Param(pManager.ParamCount - 1).Optional = true;

            pManager.AddGeometryParameter(ParamInfos.RebarSetSurface.Name, ParamInfos.RebarSetSurface.NickName, ParamInfos.RebarSetSurface.Description, GH.Kernel.GH_ParamAccess.tree);
            pManager.Param(pManager.ParamCount - 1).Optional = true;
            // Grafting puts each surface item in its own branch by default, so each item forms its
            // own leg group.
            pManager.Param(pManager.ParamCount - 1).DataMapping = GH.Kernel.GH_DataMapping.Graft;

            pManager.AddGeometryParameter(ParamInfos.RebarSetGuideline.Name, ParamInfos.RebarSetGuideline.NickName, ParamInfos.RebarSetGuideline.Description, GH.Kernel.GH_ParamAccess.tree);
            pManager.Param(pManager.ParamCount - 1).Optional = true;
            // Also grafted by default; the branch-count error in GetSolverInput suggests removing
            // this graft when guidelines outnumber surfaces.
            pManager.Param(pManager.ParamCount - 1).DataMapping = GH.Kernel.GH_DataMapping.Graft;

            pManager.AddParameter(new Types.RebarAttributesParam(ParamInfos.RebarAttributes, GH.Kernel.GH_ParamAccess.list));
            pManager.Param(pManager.ParamCount - 1).Optional = true;

            pManager.AddParameter(new Types.SurfaceAttributesParam(ParamInfos.SurfaceAttributes, GH.Kernel.GH_ParamAccess.tree));
            pManager.Param(pManager.ParamCount - 1).Optional = true;

            pManager.AddParameter(new Types.GuidelineAttributesParam(ParamInfos.GuidelineAttributes, GH.Kernel.GH_ParamAccess.tree));
            pManager.Param(pManager.ParamCount - 1).Optional = true;

            pManager.AddParameter(new Types.Param_DoubleClickBoolean(ParamInfos.CloseShape));
            pManager.Param(pManager.ParamCount - 1).Optional = true;

            // The base inputs are registered after these, so the rebar-specific inputs come first.
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaRebarSet);
            base.RegisterOutputParams(pManager);

        }

        /// <summary>
        /// Returns an empty list when the input is missing or empty. Null items become fresh
        /// RebarAttributes, so the list keeps one entry per input item.
        /// </summary>
        private List<Types.RebarAttributes> GetRebarAttributes(GH.Kernel.IGH_DataAccess DA)
        {
            var outputData = new List<Types.RebarAttributes> { };
            var InputData = new List<GH.Kernel.Types.GH_Goo<Types.RebarAttributes>>();
            if (DA.GetDataList(ParamInfos.RebarAttributes.Name, InputData) && InputData.Any())
            {
                outputData = InputData.Select(a => a != null ? a.Value : new Types.RebarAttributes()).ToList();
            }
            return outputData;
        }

        private List<List<Types.GuidelineAttributes>> GetGuideLineAttributes(GH.Kernel.IGH_DataAccess DA)
        {
            var outputData = new List<List<Types.GuidelineAttributes>> { };
            var dataTree = new GH.Kernel.Data.GH_Structure<GH.Kernel.Types.GH_Goo<Types.GuidelineAttributes>>();
            if (DA.GetDataTree(ParamInfos.GuidelineAttributes.Name, out dataTree) && dataTree.Any())
            {
                // One inner list per tree branch, with null items replaced by new
                // GuidelineAttributes; a null branch stays null because of the ?. operator.
                outputData = dataTree.Branches.Select(l => l?.Select(a => a != null ? a.Value : new Types.GuidelineAttributes()).ToList()).ToList();
            }
            return outputData;
        }

        private List<List<Types.LegSurfaceAttributes>> GetLegFaceAttributes(GH.Kernel.IGH_DataAccess DA)
        {
            var outputData = new List<List<Types.LegSurfaceAttributes>> { };
            var dataTree = new GH.Kernel.Data.GH_Structure<GH.Kernel.Types.GH_Goo<Types.LegSurfaceAttributes>>();
            if (DA.GetDataTree(ParamInfos.SurfaceAttributes.Name, out dataTree) && dataTree.Any())
            {
                // Same branch-by-branch mapping as the guideline attributes, with
                // LegSurfaceAttributes as the fallback for null items.
                outputData = dataTree.Branches.Select(l => l?.Select(a => a != null ? a.Value : new Types.LegSurfaceAttributes()).ToList()).ToList();
            }
            return outputData;
        }

        /// <summary>
        /// Yields one object list per surface branch: contours for curve branches and faceted breps
        /// for everything else.
        /// </summary>
        private List<List<object>> GetRebarLegObjects(GH.Kernel.IGH_DataAccess DA)
        {
            List<List<object>> outputData = new List<List<object>> { };
            var dataTree = new GH.Kernel.Data.GH_Structure<GH.Kernel.Types.IGH_GeometricGoo>();
            if (DA.GetDataTree(ParamInfos.RebarSetSurface.Name, out dataTree))
            {
                _ = dataTree.Any();
            }
            foreach (var branch in dataTree.Branches)
            {
                // The whole branch is classified by its first item. An empty or null branch gives
                // null here; IsAssignableFrom(null) is false, so such a branch takes the faceted
                // brep path.
                var branchInputType = (branch != null && branch.Any()) ? branch[0].GetType() : null;
                if (_legFaceInputTypes.Any(t => t.IsAssignableFrom(branchInputType)))
                {
                    // Curve conversion uses the base class's MaxControlPointCount and ToleranceMm
                    // settings.
                    var contours = GeometryRhino2Tekla.GetContours(branch, true, MaxControlPointCount, ToleranceMm, true);
                    outputData.Add(contours.Cast<object>().ToList());
                }
                else
                {
                    var fBreps = GeometryRhino2Tekla.GetFacetedBreps(branch, out var _, meshingParameters: null);
                    outputData.Add(fBreps.Cast<object>().ToList());
                }
            }
            return outputData;
        }

        /// <summary>
        /// Returns null, not an empty list, when no guidelines are given; the whole tree is
        /// converted in one call.
        /// </summary>
        private IList<IList<GTModel.Contour>> GetRebarGuidelines(GH.Kernel.IGH_DataAccess DA)
        {
            IList<IList<GTModel.Contour>> rebarGuidelines = null;
            var dataTree = new GH.Kernel.Data.GH_Structure<GH.Kernel.Types.IGH_GeometricGoo>();
            if (DA.GetDataTree(ParamInfos.RebarSetGuideline.Name, out dataTree) && dataTree.Any())
            {
                rebarGuidelines = GeometryRhino2Tekla.GetContours(dataTree, false, MaxControlPointCount, ToleranceMm, false);
            }
            return rebarGuidelines;
        }

        /// <summary>
        /// Returns null when the input is missing or empty. Otherwise there is one entry per input,
        /// null where the input is null or is neither a pour object nor a part, so indices stay
        /// aligned with the inputs.
        /// </summary>
        private List<GTModel.Part> GetFatherObjects(GH.Kernel.IGH_DataAccess DA)
        {
            var inputs = new List<GH.Kernel.Types.GH_Goo<GTModel.ModelObject>>();
            if (!DA.GetDataList(ParamInfos.RebarFatherPart.Name, inputs) || !inputs.Any())
            {
                return null;
            }
            var outlist = new List<GTModel.Part>();
            foreach (var input in inputs)
            {
                GTModel.Part part = null;

                if (input != null)
                {
                    if (input.Value is GTModel.PourObject)
                    {
                        // Only the first object from the pour's parts enumerator is taken; part
                        // stays null if there is none or it is not a Part.
                        var poEnum = ((GTModel.PourObject)input.Value).GetParts();
                        while (poEnum.MoveNext())
                        {
                            part = poEnum.Current as GTModel.Part;
                            break;
                        }
                    }
                    else
                    {
                        part = input.Value as GTModel.Part;
                    }
                }
                outlist.Add(part);
            }
            return outlist;
        }

        /// <summary>
        /// With no input this yields a single false, so the list is never empty. Null items count
        /// as false.
        /// </summary>
        private List<bool> GetCloseShapes(GH.Kernel.IGH_DataAccess DA)
        {
            var outlist = new List<bool>();
            var GH_CloseShape = new List<GH.Kernel.Types.GH_Goo<bool>> { };
            if (!DA.GetDataList(ParamInfos.CloseShape.Name, GH_CloseShape) || !GH_CloseShape.Any())
            {
                outlist.Add(false);
            }
            else
            {
                foreach (var input in GH_CloseShape) { 
                    var closeShape = false;
                    if (input != null)
                    {
                        closeShape = input.Value;
                    }
                    outlist.Add(closeShape);
                }
            }
            return outlist;
        }

        /// <summary>
        /// Flags EmptyInputs when there are no leg groups or no guidelines; the solver input is
        /// still added afterwards.
        /// </summary>
        protected override SolverInputs GetSolverInput(GH.Kernel.IGH_DataAccess DA)
        {
            var outlist = new SolverInputs(false, false);

            var solverInput = new RebarSetSolverInput();
            SetRebarSetSolverInputAttributes(DA, solverInput, true);
            if ((solverInput.LegObjectGroups == null || solverInput.LegObjectGroups.Count == 0) ||
                (solverInput.Guidelines == null || solverInput.Guidelines.Count == 0))
            {
                outlist.EmptyInputs = true;
            }
            else
            {
                // Checks every non-empty leg group; groups that are null or empty are skipped.
                for (int i = 0; i < solverInput.LegObjectGroups.Count; i++)
                {
                    var group = solverInput.LegObjectGroups[i];
                    if (group != null && group.Any())
                    {
                        string multipleOrMax = "multiple";
                        // Leg-surface groups, detected by a faceted brep as first item, have
                        // stricter rules than leg-face groups.
                        if (group[0] is Tekla.Structures.Geometry3d.FacetedBrep)
                        {
                            // Looks at the guideline list that ElementAtOrLast returns for index
                            // i. For example, a surface group paired with a branch of 3 guidelines
                            // gets this warning, since the limit is 2.
                            if (solverInput.Guidelines != null && 
                                solverInput.Guidelines.Any() && 
                                solverInput.Guidelines.ElementAtOrLast(i).Count > 2)
                            {
                                AddRuntimeMessage(GH.Kernel.GH_RuntimeMessageLevel.Warning, $"Too many guidelines provided. A Rebar set created by leg surfaces (i.e. surfaces at the Surface input) can accept max 2 guidelines. If created by leg faces instead (i.e. provide closed curves at the Surface input) you can use {multipleOrMax} guidelines.");
                            }
                            // Raises an error for a surface group with no father parts at all. A
                            // null entry inside a non-empty father list does not trigger it.
                            if (solverInput.FatherParts == null || 
                                solverInput.FatherParts.Count == 0)
                            {
                                AddRuntimeMessage(GH.Kernel.GH_RuntimeMessageLevel.Error, "Father part is missing. A Rebar set created by leg surfaces (i.e. surfaces at the Surface input) requires a father part. If created by leg faces instead (i.e. provide closed curves at the Surface input) no father part is necessary.");
                            }
                        }

                        // This runs inside the loop, so it is checked once per non-empty group.
                        // For example, 2 surface branches with 3 guideline branches fail it for
                        // both groups.
                        if(solverInput.Guidelines.Count > solverInput.LegObjectGroups.Count)
                        {
                            var message = "There are more guideline branches than surface branches provided. If multiple guidelines should be part of the same rebar set, they need to be in the same branch.";
                            // Reads the guideline input's current data mapping at solve time,
                            // since the user can change the graft setting on the canvas.
                            if (Params.Input[Params.IndexOfInputParam(ParamInfos.RebarSetGuideline.Name)].DataMapping == GH.Kernel.GH_DataMapping.Graft)
                            {
                                message += "\n- Try removing the grafting from the Guideline input.";
                            }
                            AddRuntimeMessage(GH.Kernel.GH_RuntimeMessageLevel.Error, message);

                        }
                    }
                }
            }
            outlist.Add(solverInput);

            return outlist;
        }

        /// <summary>
        /// Fills any IRebarSetSolverInput, reading each input once in the order shown. Returns
        /// false only when allowEmptyFatherInput is false and GetFatherObjects returned null;
        /// GetSolverInput passes true and ignores the result.
        /// </summary>
        protected bool SetRebarSetSolverInputAttributes(GH.Kernel.IGH_DataAccess DA, IRebarSetSolverInput solverInput, bool allowEmptyFatherInput = true)
        {
            solverInput.FatherParts = GetFatherObjects(DA);

            solverInput.LegObjectGroups = GetRebarLegObjects(DA);
            solverInput.Guidelines = GetRebarGuidelines(DA);

            solverInput.RebarAttributes = GetRebarAttributes(DA);
            solverInput.DefaultRebarAttributes = _defaultRebarAttributes;

            solverInput.LegSurfaceAttributes = GetLegFaceAttributes(DA);
            solverInput.DefaultLegSurfaceAttributes = _defaultLegSurfaceAttributes;

            solverInput.GuidelineAttributes = GetGuideLineAttributes(DA);
            solverInput.DefaultGuidelineAttributes = _defaultGuideLineAttributes;

            solverInput.CloseShape = GetCloseShapes(DA);

            return (allowEmptyFatherInput || solverInput.FatherParts != null);
        }

        public override GH.Kernel.GH_Exposure Exposure
        {
            // Places the component in the tertiary section of its toolbar panel.
            get { return GH.Kernel.GH_Exposure.tertiary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.CrossingBars;
            }
        }
    }
}
