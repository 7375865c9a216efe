/*
 * A Grasshopper component that turns surface geometry into Tekla surface objects, each linked to a
 * father part. It converts every branch of the surface tree to faceted breps, flattens them in
 * branch order, and builds a father list of the same length before handing one
 * SurfaceObjectSolverInput to the base class. A context menu toggle, saved with the definition and
 * shown in the component Message, picks the pairing: "Smart" assigns each brep to the father whose
 * padded oriented bounding box holds its centroid, "Manual" pairs fathers with surface branches by
 * order. The smart result is cached, and the cache is only cleared in BeforeSolveInstance while
 * IsSolving is false.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GTLink.Components
{
    public class CreateSurfaceObjectComponent : CreateModelObjectComponent
    {

        #region instance variables and values
        /// <summary>
        /// When true, GetSolverInput pairs fathers geometrically through SmartAssociateFathers;
        /// when false it pairs by branch order. Toggled from the menu, saved under
        /// SmartAssociateSurfaces.SaveName and mirrored in Message.
        /// </summary>
        public bool _smartAssociate;
        /// <summary>
        /// Passed as the enabled flag of the menu item; it is set to true in the constructor and
        /// nothing in this class changes it.
        /// </summary>
        public bool _smartAssociateEnabled;
        /// <summary>
        /// One father per flattened brep, in the same order as the breps passed to
        /// SmartAssociateFathers. Null means the next smart-mode GetSolverInput call recomputes it;
        /// a non-null cache is reused as is, even if that call's inputs differ.
        /// </summary>
        private List<Tekla.Structures.Model.Part> _cachedSmartAssociation;

        private readonly Type[] _surfaceInputTypes = new Type[]
        {
            typeof(GH_Curve),
            typeof(GH_Arc),
            typeof(GH_Circle),
            typeof(GH_Rectangle)
        };
        #endregion


        #region Constructor
        /// <summary>
        /// Starts in Manual mode with the toggle enabled, and sets Message right away so the
        /// component shows "Manual" before it first solves.
        /// </summary>
        public CreateSurfaceObjectComponent()
            : base(ParamInfos.CreateSurfaceObjectComponent)
        {
            _smartAssociate = false;
            _smartAssociateEnabled = true;
            SetDisplayMessage();
        }
        #endregion

        #region Menu, write, read
        /// <summary>
        /// Adds the smart association toggle after the base menu items; its checked state follows
        /// _smartAssociate and its tooltip comes from the same ParamInfos entry.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem  (
              menu,
              ParamInfos.SmartAssociateSurfaces.Name,
              SmartAssociateMenuItem_Clicked,
              _smartAssociateEnabled,
              _smartAssociate).ToolTipText = ParamInfos.SmartAssociateSurfaces.Description;
        }


        /// <summary>
        /// Handles the Click event of the smart associate menu item.
        /// Toggles the smart association of surfaces to father parts.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SmartAssociateMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo record is made before the flag flips, so undoing restores the previous
            // mode.
            RecordUndoEvent(ParamInfos.SmartAssociateSurfaces.SaveName + " Changed");
            _smartAssociate = !_smartAssociate;
            SetDisplayMessage();
            // The flip itself does not clear the cached association; the new solution goes through
            // BeforeSolveInstance, which drops the cache when IsSolving is false.
            ExpireSolution(true);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The mode is stored next to the base component state so that Read can restore it
            // under the same key.
            writer.SetBoolean(ParamInfos.SmartAssociateSurfaces.SaveName, _smartAssociate);
            return base.Write(writer);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetBoolean leaves the field as it is when the key is absent, so a definition
            // saved without it keeps the constructor default of false (Manual).
            reader.TryGetBoolean(ParamInfos.SmartAssociateSurfaces.SaveName, ref _smartAssociate);
            // Message is refreshed after loading, since it is only set when the mode changes or a
            // solve starts.
            SetDisplayMessage();
            return base.Read(reader);
        }
        #endregion

        private void SetDisplayMessage()
        {
            // The label under the component shows which pairing mode the next solve will use.
            Message = _smartAssociate ? "Smart" : "Manual";
        }

        #region Inputs/Outputs      

        /// <summary>
        /// Inputs in order: father tree, grafted surface tree, names, surface type (default Slab),
        /// classes (default "13"), create holes (default true), concrete cover and UDA strings.
        /// GetSolverInput reads them by ParamInfos name rather than by index.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Father part: DataTree, optional
            pManager.AddParameter(new TeklaModelObjectParam                 (ParamInfos.SurfaceObjectFatherPart                             , GH_ParamAccess.tree, new Type[] { typeof(Tekla.Structures.Model.ModelObject) }));
            // Surface: Geometry parameter, DataTree access, optional
            pManager.AddGeometryParameter(                                  ParamInfos.SurfaceObjectSurface.Name                            , ParamInfos.SurfaceObjectSurface.NickName                          , ParamInfos.SurfaceObjectSurface.Description                                       , GH_ParamAccess.tree);
            // Grafting puts every incoming surface on its own branch, so by default each branch
            // holds one surface. In Manual mode this means father 0 goes with surface 0, father 1
            // with surface 1, and so on.
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Graft; // Allow DataTree for surfaces
            // Name, Class, CreateHoles, UDA
            pManager.AddTextParameter(ParamInfos.Name.Name                                                  , ParamInfos.Name.NickName                          , ParamInfos.Name.Description                       , GH_ParamAccess.list, "SURFACE");
            pManager.AddParameter(new EnumParam<SurfaceTypeEnum>            (ParamInfos.SurfaceObjectType                                   , GH_ParamAccess.item, (int)SurfaceTypeEnum.Slab));
            pManager.AddTextParameter(ParamInfos.Class.Name                                                 , ParamInfos.Class.NickName                         , ParamInfos.Class.Description                      , GH_ParamAccess.list, "13");
            pManager.AddParameter(new Param_DoubleClickBoolean              (ParamInfos.SurfaceObjectCreateHoles                            , GH_ParamAccess.list, true));
            pManager.AddNumberParameter(                                    ParamInfos.SurfaceObjectConcreteCover.Name                      , ParamInfos.SurfaceObjectConcreteCover.NickName                    , ParamInfos.SurfaceObjectConcreteCover.Description                 , GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.UDAInput.Name                                              , ParamInfos.UDAInput.NickName                      , ParamInfos.UDAInput.Description                   , GH_ParamAccess.list); // List access so one UDA entry per surface

            // Only the parameters registered above are made optional; the parameters that
            // base.RegisterInputParams adds afterwards keep their own setting.
            for (int i = 0; i < pManager.ParamCount; i++) pManager[i].Optional = true;
            base.RegisterInputParams(pManager);
        }
        

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // One Tekla surface object output; the base class adds any further outputs after it.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaSurfaceObject);
            base.RegisterOutputParams(pManager);
        }
        #endregion

        #region Tekla APIs
        /// <summary>
        /// Reads the surface tree again and returns one brep list per branch, in the same order as
        /// surfaceTree.Paths. A branch that gives no breps becomes an empty list rather than being
        /// dropped, so that branch index i still matches path i in the fallback pairing.
        /// </summary>
        private List<List<Tekla.Structures.Geometry3d.FacetedBrep>> GetFacetedBrep(IGH_DataAccess DA)
        {
            var result = new List<List<Tekla.Structures.Geometry3d.FacetedBrep>>();
            
            // Use GetDataTree to preserve structure
            DA.GetDataTree(ParamInfos.SurfaceObjectSurface.Name, out GH_Structure<IGH_GeometricGoo> geometrySurfaces);
            
            // Process each branch separately to maintain structure
            foreach (var branch in geometrySurfaces.Branches)
            {
                // Convert each branch to Tekla Surfaces
                var facetedBreps = GeometryRhino2Tekla.GetFacetedBreps(branch, out _, output: null) ?? new List<Tekla.Structures.Geometry3d.FacetedBrep>();
                var surfaces = facetedBreps.Cast<Tekla.Structures.Geometry3d.FacetedBrep>().ToList();
            
                // An empty list is added too, which keeps result.Count equal to the number of
                // branches.
                result.Add(surfaces);
            }
            
            return result;
        }
        #endregion

        /// <summary>
        /// Before the solve instance. Gets called, before the solve instance
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // Refreshed on every solve, so Message matches a mode that was loaded or toggled
            // before this run.
            SetDisplayMessage();
            // The cache is cleared only here. Every GetSolverInput call within one solution loop
            // therefore reuses the association computed on its first smart-mode call.
            if (!IsSolving)
            {
                // Clear cache for new solution loop
                _cachedSmartAssociation = null;
            }
            // The base pre-solve logic runs after the cache reset, so nothing the base does at
            // this point can see a stale association.
            base.BeforeSolveInstance();
        }

        /// <summary>
        /// Processes the inputs for the solver
        /// </summary>
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            // Define the result
            SolverInputs result = new SolverInputs(emptyInputs: false, badInputs: false);
            // Collects every per-surface list for the base solver. This method fills and adds
            // exactly one instance per call.
            SurfaceObjectSolverInput data = new SurfaceObjectSolverInput();

            // Preserve tree structure
            bool hasFatherTree = DA.GetDataTree(ParamInfos.SurfaceObjectFatherPart.Name, out GH_Structure<GH_Goo<Tekla.Structures.Model.ModelObject>> fatherTree);
            // GetDataTree is used on both tree inputs so that branch paths survive for the
            // path-based father lookup further down.
            bool hasSurfaceTree = DA.GetDataTree(ParamInfos.SurfaceObjectSurface.Name, out GH_Structure<IGH_GeometricGoo> surfaceTree);
            // Missing fathers only flag EmptyInputs; processing goes on, and the surfaces get null
            // fathers.
            if (!hasFatherTree || fatherTree == null || fatherTree.DataCount == 0) result.EmptyInputs = true;
            if (!hasSurfaceTree || surfaceTree == null || surfaceTree.DataCount == 0) result.EmptyInputs = true;
            // With no surface branches there is nothing to pair, so the result goes back flagged
            // as empty and no data object is added.
            if (surfaceTree == null || surfaceTree.Branches == null || surfaceTree.Branches.Count == 0) return result;

            // The output layout is set from the surface tree before any of the list inputs are
            // read.
            SetOutputStructure(surfaceTree, false, false);

            // --- Inputs ---
            var names = new List<string>();
            // The list inputs below stay empty when nothing is connected; names, classes and
            // createHoles get defaults further down, while concreteCover stays empty.
            DA.GetDataList(ParamInfos.Name.Name                  , names);

            var cls = new List<string>();
            DA.GetDataList(ParamInfos.Class.Name                 , cls);

            var createHoles = new List<bool>();
            DA.GetDataList(ParamInfos.SurfaceObjectCreateHoles.Name  , createHoles);

            var concreteCover = new List<double>();
            DA.GetDataList(ParamInfos.SurfaceObjectConcreteCover.Name, concreteCover);

            // --- UDAs  ---
            var udaStrings = new List<string>();
            var UDAs = new List<Attributes>();
            // Every UDA string is parsed into one Attributes entry, giving one entry per surface
            // in input order.
            if (DA.GetDataList(ParamInfos.UDAInput.Name, udaStrings) && udaStrings.Any())
            {
                try
                {
                    // If any string throws, the assignment never happens, so UDAs stays an empty
                    // list and BadInputs tells the solver to stop.
                    UDAs = udaStrings.Select(u => Tools.Attributes.Parse(u, supressWarning: true)).ToList();
                }
                catch (Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "UDA parsing error: " + ex.Message);
                    result.BadInputs = true;
                }
            }
            else
            {
                // With no UDA input, a single null entry stands for "no attributes" instead of an
                // empty list.
                UDAs.Add(null);
            }

            // Breps grouped by surface branch; the pairing code below relies on faceted_breps[i]
            // matching surfaceBranchPaths[i].
            var faceted_breps = GetFacetedBrep(DA) ?? new List<List<Tekla.Structures.Geometry3d.FacetedBrep>>();
            // Preserve branch structure: each surfaceTree branch has one father from fatherTree branch at same index
            var surfaceBranchPaths = surfaceTree?.Paths ?? new System.Collections.Generic.List<GH_Path>();
            var fatherBranchPaths = fatherTree?.Paths ?? new System.Collections.Generic.List<GH_Path>();
            // Despite its name, fatherLinear holds the breps, flattened in branch order. Its count
            // is the target length for the fathers list, and it becomes data.FacetedBreps.
            var fatherLinear = faceted_breps.SelectMany(b => b ?? Enumerable.Empty<Tekla.Structures.Geometry3d.FacetedBrep>()).ToList();

            // Every item of every father branch, in branch order. Items that are not Parts are
            // kept as null entries, so positions still match the input.
            var flatfather_parts = new List<Tekla.Structures.Model.Part>();
            // Extract fathers - preserve branch structure
            if (fatherTree != null && fatherTree.Branches != null)
            {
                // Flatten branch structure but keep track of which faces belong to which father
                foreach (var branch in fatherTree.Branches)
                {
                    if (branch != null)
                    {
                        foreach (var goo in branch)
                        {
                            flatfather_parts.Add(goo?.Value as Tekla.Structures.Model.Part);
                        }
                    }
                }
            }

            // Determine fathers order for downstream pairing
            var fathers = new List<Tekla.Structures.Model.Part>();

            // Both modes below must produce fathers with one entry per element of fatherLinear, in
            // the same order.
            if (_smartAssociate)
            {
                // Smart association: assign fathers to surfaces based on OBB containment
                if (flatfather_parts.Any() && fatherLinear.Any())
                {
                    // Only recompute if cache is empty
                    if (_cachedSmartAssociation == null)
                    {
                        // Computed only on the first smart-mode call of a solution loop; see
                        // BeforeSolveInstance.
                        _cachedSmartAssociation = SmartAssociateFathers(flatfather_parts, fatherLinear);
                    }
                    // The cached list already has one entry per brep, so it is appended whole.
                    fathers.AddRange(_cachedSmartAssociation);
                }
                else
                {
                    // Fallback: assign fathers based on branch structure
                    for (int i = 0; i < faceted_breps.Count; i++)
                    {
                        // Reached when there are no father items or no breps. Each surface branch
                        // gets one father, chosen in this order: matching GH_Path, same branch
                        // index, or the only father.
                        Tekla.Structures.Model.Part parentToUse = null;
                        
                        // Try GH_Path matching first (most robust - preserves tree structure)
                        if (fatherTree != null && surfaceBranchPaths != null && fatherBranchPaths != null && 
                            surfaceBranchPaths.Count > i && fatherBranchPaths.Count > 0)
                        {
                            var targetPath = surfaceBranchPaths[i];
                            // Stays -1 when no father branch has the surface branch's path, and
                            // the path step then leaves parentToUse null.
                            int fatherIdx = -1;
                            
                            // Find father with matching GH_Path
                            for (int j = 0; j < fatherBranchPaths.Count; j++)
                            {
                                try
                                {
                                    // Two GH_Path values are equal when their index sequences
                                    // match, so {0;2} in the surface tree finds {0;2} in the
                                    // father tree wherever it sits in the list.
                                    if (fatherBranchPaths[j].Equals(targetPath))
                                    {
                                        fatherIdx = j;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            
                            if (fatherIdx >= 0 && fatherTree.Branches != null && 
                                fatherTree.Branches.Count > fatherIdx && 
                                fatherTree.Branches[fatherIdx] != null && 
                                fatherTree.Branches[fatherIdx].Count > 0)
                            {
                                // Only the first item of the matched father branch is used; any
                                // further items in that branch are ignored.
                                parentToUse = fatherTree.Branches[fatherIdx][0]?.Value as Tekla.Structures.Model.Part;
                            }
                        }
                        
                        // Fallback: Use same branch index directly
                        if (parentToUse == null && fatherTree != null && 
                            fatherTree.Branches.Count > i && 
                            fatherTree.Branches[i] != null && 
                            fatherTree.Branches[i].Count > 0)
                        {
                            // Index fallback, used when paths differ: surface branch 3 takes the
                            // first item of father branch 3.
                            parentToUse = fatherTree.Branches[i][0]?.Value as Tekla.Structures.Model.Part;
                        }
                        
                        // Final fallback: if still null and there is exactly one father, use it
                        if (parentToUse == null && flatfather_parts.Count == 1)
                        {
                            // A single father input is given to every surface branch that is still
                            // unmatched.
                            parentToUse = flatfather_parts.First();
                        }
                        
                        var surfacesInBranch = faceted_breps[i] ?? new List<Tekla.Structures.Geometry3d.FacetedBrep>();
                        for (int k = 0; k < surfacesInBranch.Count; k++)
                        {
                            // The chosen father is repeated once for each brep in the branch, so a
                            // branch with 3 breps adds 3 copies.
                            fathers.Add(parentToUse);
                        }
                    }
                }
            }
            else
            {
                // Manual mode: use branch order to assign manual fathers
                var manualFathers = new List<Tekla.Structures.Model.Part>();
                if (fatherTree != null)
                {
                    // Enumerating the structure gives every item in branch order, so this is a
                    // flat list of fathers, with null for any item that is not a Part.
                    manualFathers = fatherTree.Select(goo => goo?.Value as Tekla.Structures.Model.Part)
                                          .ToList();
                }
                
                // Warn if there are more father elements than surface branches
                if (manualFathers.Count > faceted_breps.Count)
                {
                    // Extra fathers beyond the number of surface branches never get a brep under
                    // the pairing below.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are more input father parts than surface boundary branches. Not every father will get assigned surfaces.");
                }
                // Assign manual father for each surface based on branch mapping
                if (faceted_breps.Count > 0 && manualFathers.Any())
                {
                    // Father i covers every brep of surface branch i. Example: fathers F0,F1,F2
                    // and branches holding 2,1,1 breps give F0,F0,F1,F2 for 4 breps.
                    int pairs = Math.Min(manualFathers.Count, faceted_breps.Count);
                    for (int pi = 0; pi < pairs; pi++)
                    {
                        var f = manualFathers[pi];
                        int reps = faceted_breps[pi]?.Count ?? 0;
                        for (int i = 0; i < reps; i++) fathers.Add(f);
                    }
                    int targetSurfaceCount = fatherLinear.Count;
                    while (fathers.Count < targetSurfaceCount)
                    {
                        // Surplus breps repeat the last father already added. If the paired
                        // branches held no breps at all, fathers is empty and the last manual
                        // father is used instead. Example: 2 fathers, 4 single-brep branches gives
                        // F0,F1,F1,F1.
                        fathers.Add(fathers.LastOrDefault() ?? manualFathers.LastOrDefault());
                    }
                }
                else
                {
                    // Reached when there are no breps or no fathers. The raw father list is padded
                    // with its last entry, which is null when there are no fathers, until it
                    // matches the brep count.
                    fathers.AddRange(manualFathers);
                    while (fathers.Count < fatherLinear.Count)
                    {
                        fathers.Add(fathers.LastOrDefault());
                    }
                }
            }
            // Ensure per-surface mapping; prevent silent truncation
            if (fathers.Count != fatherLinear.Count)
            {
                // Pads with the last father only when fathers is shorter than the brep list. When
                // it is longer, add is negative and the loop does not run, so nothing is cut off.
                // Example: 2 fathers and 0 breps leaves 2 fathers.
                int add = fatherLinear.Count - fathers.Count;
                var lastFather = fathers.LastOrDefault();
                for (int i = 0; i < add; i++)
                {
                    fathers.Add(lastFather);
                }
            }
            // This is the case from the previous note: fathers exist but no breps came out of the
            // surface branches.
            if (fathers.Count > 0 && fatherLinear.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No faceted breps were extracted from the Surface input branches.");
            }

            // --- Surface type (enum dropdown, default Slab) ---
            object typeObj = null;
            // When GetData fails, typeObj is reset to null, which the helper below turns into no
            // value.
            if (!DA.GetData(ParamInfos.SurfaceObjectType.Name, ref typeObj))
                typeObj = null;
            // When there is no value, GetValueOrDefault falls back to the enum's zero value before
            // it is turned into its display string.
            string typeValue = EnumHelpers.ObjectToEnumValue<SurfaceTypeEnum>(typeObj).GetValueOrDefault().ToDisplayString();

            // --- Default inputs if missing ---
            if (names == null || !names.Any()) names = new List<string> { "SURFACE" };
            // These fallbacks repeat the registered defaults, for when a connected input gives an
            // empty list.
            if (cls == null || !cls.Any()) cls = new List<string> { "13" };
            if (createHoles == null || !createHoles.Any()) createHoles = new List<bool> { true };

            // --- Assign to dataClass ---
            data.FatherParts    = fathers;
            data.FacetedBreps   = fatherLinear;
            data.Names          = names;
            data.Type           = typeValue;
            data.Classes        = cls;
            // Names, Classes, CreateHoles, ConcreteCover and UDAs are passed on as given. They may
            // be shorter than the brep list, for example one default name for every surface.
            data.CreateHoles    = createHoles;
            data.ConcreteCover  = concreteCover;
            data.UDAs           = UDAs;

            // A single data object carries every surface for this call.
            result.Add(data);
            return result;
        }

        /// <summary>
        /// Places the component in the secondary group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SurfaceToFace;

        #region Smart Association
        /// <summary>
        /// Works in two passes. The first builds each father's local frame, centroid, unpadded
        /// local bounds and a padded box. The second gives each brep an area-weighted centroid and
        /// normal, collects the fathers whose padded box holds that centroid, and picks one. The
        /// result has exactly one entry per brep, in brep order; it is null for a degenerate brep.
        /// Callers only call it with at least one father entry and at least one brep.
        /// </summary>
        private static List<Tekla.Structures.Model.Part> SmartAssociateFathers(List<Tekla.Structures.Model.Part> fathers, List<Tekla.Structures.Geometry3d.FacetedBrep> breps)
        {
            int fatherCount = fathers.Count;
            // Precompute father data
            var centroids = new List<Tekla.Structures.Geometry3d.Point>(fatherCount);
            var cs_list = new List<Tekla.Structures.Geometry3d.CoordinateSystem>(fatherCount);
            var normXs = new List<Tekla.Structures.Geometry3d.Vector>(fatherCount);
            var normYs = new List<Tekla.Structures.Geometry3d.Vector>(fatherCount);
            var normZs = new List<Tekla.Structures.Geometry3d.Vector>(fatherCount);
            // Padded bounds in each father's local frame, used for the containment test. When
            // valid is false, that father is skipped in containment and scoring.
            var obbs = new List<(double minX, double maxX, double minY, double maxY, double minZ, double maxZ, bool valid)>(fatherCount);
            // Unpadded bounds in the same local frame as obbs. Scoring measures from these to the
            // father's real faces.
            var globalMinMax = new List<(double gMinX, double gMaxX, double gMinY, double gMaxY, double gMinZ, double gMaxZ)>(fatherCount);
            for (int i = 0; i < fatherCount; i++)
            {
                var father = fathers[i];
                // Placeholders keep all seven lists index-aligned with fathers. A null father can
                // still win the nearest-centroid step, through its origin centroid, and then
                // yields a null entry.
                if (father == null)
                {
                    centroids.Add(new Tekla.Structures.Geometry3d.Point(0, 0, 0));
                    cs_list.Add(null);
                    normXs.Add(null);
                    normYs.Add(null);
                    normZs.Add(null);
                    obbs.Add((0, 0, 0, 0, 0, 0, false));
                    globalMinMax.Add((0, 0, 0, 0, 0, 0));
                    continue;
                }
                // Get coordinate system
                Tekla.Structures.Geometry3d.CoordinateSystem cs = null;
                // If the frame cannot be read, cs stays null and this father's box is marked
                // invalid.
                try { cs = father.GetCoordinateSystem(); }
                catch { }
                // Normalize CS vectors
                Tekla.Structures.Geometry3d.Vector normX = null, normY = null, normZ = null;
                if (cs != null)
                {
                    var rawX = cs.AxisX;
                    var rawY = cs.AxisY;
                    double lenX = Math.Sqrt(rawX.X * rawX.X + rawX.Y * rawX.Y + rawX.Z * rawX.Z);
                    double lenY = Math.Sqrt(rawY.X * rawY.X + rawY.Y * rawY.Y + rawY.Z * rawY.Z);
                    // Both axes must have non-zero length before they are normalised; otherwise
                    // all three normals stay null and the box is invalid.
                    if (lenX > 1e-12 && lenY > 1e-12)
                    {
                        normX = new Tekla.Structures.Geometry3d.Vector(rawX.X / lenX, rawX.Y / lenX, rawX.Z / lenX);
                        normY = new Tekla.Structures.Geometry3d.Vector(rawY.X / lenY, rawY.Y / lenY, rawY.Z / lenY);
                        double crossX = normX.Y * normY.Z - normX.Z * normY.Y;
                        double crossY = normX.Z * normY.X - normX.X * normY.Z;
                        double crossZ = normX.X * normY.Y - normX.Y * normY.X;
                        double crossLen = Math.Sqrt(crossX * crossX + crossY * crossY + crossZ * crossZ);
                        if (crossLen > 1e-12)
                        {
                            // Local Z is the unit cross product X × Y. It stays null when X and Y
                            // are parallel, because their cross product then has near-zero length.
                            normZ = new Tekla.Structures.Geometry3d.Vector(crossX / crossLen, crossY / crossLen, crossZ / crossLen);
                        }
                    }
                }
                cs_list.Add(cs);
                normXs.Add(normX);
                normYs.Add(normY);
                normZs.Add(normZ);
                // Centroid calculation
                Tekla.Structures.Geometry3d.Point centroid = null;
                try
                {
                    double cogX = 0, cogY = 0, cogZ = 0;
                    // The non-short-circuit & makes all three report lookups run, and the report
                    // centroid is used only if all three succeed.
                    bool reportSourceUsed = father.GetReportProperty("COG_X", ref cogX) &
                                            father.GetReportProperty("COG_Y", ref cogY) &
                                            father.GetReportProperty("COG_Z", ref cogZ);
                    if (reportSourceUsed)
                    {
                        centroid = new Tekla.Structures.Geometry3d.Point(cogX, cogY, cogZ);
                    }
                    else
                    {
                        // Without report values a beam uses the midpoint of its start and end
                        // points; other part types skip this step.
                        if (father is Tekla.Structures.Model.Beam beam)
                        {
                            var startPoint = beam.StartPoint;
                            var endPoint = beam.EndPoint;
                            if (startPoint != null && endPoint != null)
                            {
                                centroid = new Tekla.Structures.Geometry3d.Point(
                                    (startPoint.X + endPoint.X) / 2.0,
                                    (startPoint.Y + endPoint.Y) / 2.0,
                                    (startPoint.Z + endPoint.Z) / 2.0);
                            }
                        }
                    }
                    if (centroid == null)
                    {
                        // Last resort: the frame origin, or the world origin when there is no
                        // frame.
                        centroid = cs?.Origin ?? new Tekla.Structures.Geometry3d.Point(0, 0, 0);
                    }
                }
                catch
                {
                    centroid = new Tekla.Structures.Geometry3d.Point(0, 0, 0);
                }
                centroids.Add(centroid);
                // Convert father mesh vertices to local frame and compute min/max
                try
                {
                    if (cs != null && normZ != null && normX != null && normY != null)
                    {
                        // Father vertices are projected onto the normalised axes relative to
                        // cs.Origin, the same projection ProjectToLocal applies to surface
                        // centroids, so boxes and centroids share one frame.
                        var verts = GeometryTekla2Rhino.GetVertices(father);
                        var origin = cs.Origin;
                        var ax = normX;
                        var ay = normY;
                        var az = normZ;
                        // Minimums start at MaxValue and maximums at MinValue; hasVerts guards the
                        // case where no vertex updates them.
                        double minXLocal = double.MaxValue, minYLocal = double.MaxValue, minZLocal = double.MaxValue;
                        double maxXLocal = double.MinValue, maxYLocal = double.MinValue, maxZLocal = double.MinValue;
                        bool hasVerts = false;
                        foreach (var v in verts)
                        {
                            if (v == null) continue;
                            hasVerts = true;
                            double dx = v.X - origin.X;
                            double dy = v.Y - origin.Y;
                            double dz = v.Z - origin.Z;
                            double lx = dx * ax.X + dy * ax.Y + dz * ax.Z;
                            double ly = dx * ay.X + dy * ay.Y + dz * ay.Z;
                            double lz = dx * az.X + dy * az.Y + dz * az.Z;
                            if (lx < minXLocal) minXLocal = lx;
                            if (lx > maxXLocal) maxXLocal = lx;
                            if (ly < minYLocal) minYLocal = ly;
                            if (ly > maxYLocal) maxYLocal = ly;
                            if (lz < minZLocal) minZLocal = lz;
                            if (lz > maxZLocal) maxZLocal = lz;
                        }
                        if (hasVerts)
                        {
                            globalMinMax.Add((minXLocal, maxXLocal, minYLocal, maxYLocal, minZLocal, maxZLocal));
                            // Each side is padded by 1% of the extent, with at least 10 units. A
                            // 5000-long axis gets 50 on each side; a 200-thick axis gets 10, not
                            // 2.
                            double tolX = Math.Max((maxXLocal - minXLocal) * 0.01, 10.0);
                            double tolY = Math.Max((maxYLocal - minYLocal) * 0.01, 10.0);
                            double tolZ = Math.Max((maxZLocal - minZLocal) * 0.01, 10.0);
                            var expandedMinX = minXLocal - tolX;
                            var expandedMaxX = maxXLocal + tolX;
                            var expandedMinY = minYLocal - tolY;
                            var expandedMaxY = maxYLocal + tolY;
                            var expandedMinZ = minZLocal - tolZ;
                            var expandedMaxZ = maxZLocal + tolZ;
                            obbs.Add((expandedMinX, expandedMaxX, expandedMinY, expandedMaxY, expandedMinZ, expandedMaxZ, true));
                        }
                        else
                        {
                            globalMinMax.Add((0, 0, 0, 0, 0, 0));
                            obbs.Add((0, 0, 0, 0, 0, 0, false));
                        }
                    }
                    else
                    {
                        globalMinMax.Add((0, 0, 0, 0, 0, 0));
                        obbs.Add((0, 0, 0, 0, 0, 0, false));
                    }
                }
                catch
                {
                    globalMinMax.Add((0, 0, 0, 0, 0, 0));
                    obbs.Add((0, 0, 0, 0, 0, 0, false));
                }
            }

            var result = new List<Tekla.Structures.Model.Part>(breps.Count);
            foreach (var brep in breps)
            {
                // A brep with no vertices cannot be placed, so it gets null while keeping the
                // result aligned with breps.
                if (brep == null || brep.Vertices == null || brep.Vertices.Count == 0)
                {
                    result.Add(null);
                    continue;
                }
                double x_surf = 0, y_surf = 0, z_surf = 0;
                double rawNx = 0, rawNy = 0, rawNz = 0;
                var verts = brep.Vertices;
                var outer = brep.OuterWires;
                bool hasWires = false;
                // The centroid and normal come from fanning every outer wire into triangles from
                // its first vertex. A 4-vertex loop gives triangles (0,1,2) and (0,2,3).
                if (outer != null && outer.Length > 0 && verts != null && verts.Count >= 3)
                {
                    double totalArea = 0.0;
                    for (int wi = 0; wi < outer.Length; wi++)
                    {
                        var wire = outer[wi];
                        // Wires with fewer than 3 indices cannot form a triangle and add nothing.
                        if (wire == null || wire.Length < 3) continue;
                        var p0 = verts[wire[0]];
                        // Triangle fan from v0
                        for (int ti = 1; ti < wire.Length - 1; ti++)
                        {
                            var p1 = verts[wire[ti]];
                            var p2 = verts[wire[ti + 1]];
                            // Centroid
                            double cx = (p0.X + p1.X + p2.X) / 3.0;
                            double cy = (p0.Y + p1.Y + p2.Y) / 3.0;
                            double cz = (p0.Z + p1.Z + p2.Z) / 3.0;
                            // Edge vectors
                            double e0x = p1.X - p0.X, e0y = p1.Y - p0.Y, e0z = p1.Z - p0.Z;
                            double e1x = p2.X - p0.X, e1y = p2.Y - p0.Y, e1z = p2.Z - p0.Z;
                            // Cross product for normal direction + area
                            double nx = e0y * e1z - e0z * e1y;
                            double ny = e0z * e1x - e0x * e1z;
                            double nz = e0x * e1y - e0y * e1x;
                            // The length of the cross product is twice the triangle's area. A
                            // right triangle with legs 2 and 3 gives a cross length of 6 and an
                            // area of 3.
                            double triArea = 0.5 * Math.Sqrt(nx * nx + ny * ny + nz * nz);
                            // Accumulate area-weighted centroid
                            x_surf += cx * triArea;
                            y_surf += cy * triArea;
                            z_surf += cz * triArea;
                            // Accumulate raw area-weighted normal
                            rawNx += nx;
                            rawNy += ny;
                            rawNz += nz;
                            totalArea += triArea;
                        }
                    }
                    // If there is no usable area, hasWires stays false and the centroid falls back
                    // to the vertex average below.
                    if (totalArea > 1e-12)
                    {
                        x_surf /= totalArea;
                        y_surf /= totalArea;
                        z_surf /= totalArea;
                        hasWires = true;
                    }
                }
                // Fallback - simple vertex average
                if (!hasWires)
                {
                    // Any partial sums from the wire loop are discarded before averaging.
                    x_surf = 0;
                    y_surf = 0;
                    z_surf = 0;
                    // count is at least 1 here, because empty vertex lists returned null earlier.
                    int count = verts.Count;
                    foreach (var v in verts)
                    {
                        x_surf += v.X;
                        y_surf += v.Y;
                        z_surf += v.Z;
                    }
                    x_surf /= count;
                    y_surf /= count;
                    z_surf /= count;
                }
                var rawLen = Math.Sqrt(rawNx * rawNx + rawNy * rawNy + rawNz * rawNz);
                double surfNx, surfNy, surfNz;
                // A zero summed normal gives zero dot products in scoring. X then counts as
                // dominant, with alignment 0 and the full 0.5 penalty.
                if (rawLen > 1e-12)
                {
                    surfNx = rawNx / rawLen;
                    surfNy = rawNy / rawLen;
                    surfNz = rawNz / rawLen;
                }
                else
                {
                    surfNx = 0;
                    surfNy = 0;
                    surfNz = 0;
                }
                // Find all fathers whose OBB contains this surface centroid
                var candidates = new List<int>();
                // A father qualifies when the surface centroid, projected into its local frame,
                // lies inside its padded box on all three axes.
                for (int j = 0; j < fatherCount; j++)
                {
                    if (!obbs[j].valid) continue;
                    if (centroids[j] == null || normXs[j] == null || normYs[j] == null || normZs[j] == null)
                        continue;
                    ProjectToLocal(cs_list[j], normXs[j], normYs[j], normZs[j], x_surf, y_surf, z_surf,
                                    out double localX, out double localY, out double localZVal);
                    var obb = obbs[j];
                    bool inX = localX >= obb.minX && localX <= obb.maxX;
                    bool inY = localY >= obb.minY && localY <= obb.maxY;
                    bool inZ = localZVal >= obb.minZ && localZVal <= obb.maxZ;
                    if (inX && inY && inZ)
                    {
                        candidates.Add(j);
                    }
                }
                int bestIdx = -1;
                if (candidates.Count == 1)
                {
                    bestIdx = candidates[0];
                }
                else if (candidates.Count > 1)
                {
                    // The dominant axis is the local axis the surface normal is closest to. The
                    // distance is measured to that father's face on the side the normal points to:
                    // its max face when the dot product is positive. Score = distance + (1 −
                    // alignment) × 0.5.
                    double bestScore = double.MaxValue;
                    double bestCentroidDist = double.MaxValue;
                    foreach (int j in candidates)
                    {
                        ProjectToLocal(cs_list[j], normXs[j], normYs[j], normZs[j], x_surf, y_surf, z_surf,
                                        out double localX, out double localY, out double localZVal);
                        var bounds = globalMinMax[j];
                        var normXvec = normXs[j];
                        var normYvec = normYs[j];
                        var normZvec = normZs[j];
                        // Project surface normal onto father local axes
                        double dotX = surfNx * normXvec.X + surfNy * normXvec.Y + surfNz * normXvec.Z;
                        double dotY = surfNx * normYvec.X + surfNy * normYvec.Y + surfNz * normYvec.Z;
                        double dotZ = surfNx * normZvec.X + surfNy * normZvec.Y + surfNz * normZvec.Z;
                        double absDotX = Math.Abs(dotX);
                        double absDotY = Math.Abs(dotY);
                        double absDotZ = Math.Abs(dotZ);
                        double distance;
                        double dominantAlignment;
                        if (absDotX >= absDotY && absDotX >= absDotZ)
                        {
                            // X is dominant local axis
                            dominantAlignment = absDotX;
                            // Example: a slab top surface has a normal of +Z with dot 1 and a
                            // centroid at gMaxZ, so its score is 0. A second candidate whose top
                            // face is 300 above that centroid scores 300, so the slab wins.
                            distance = (dotX > 0) ? Math.Abs(localX - bounds.gMaxX) : Math.Abs(localX - bounds.gMinX);
                        }
                        else if (absDotY >= absDotX && absDotY >= absDotZ)
                        {
                            // Y is dominant local axis
                            dominantAlignment = absDotY;
                            distance = (dotY > 0) ? Math.Abs(localY - bounds.gMaxY) : Math.Abs(localY - bounds.gMinY);
                        }
                        else
                        {
                            // Z is dominant local axis
                            dominantAlignment = absDotZ;
                            distance = (dotZ > 0) ? Math.Abs(localZVal - bounds.gMaxZ) : Math.Abs(localZVal - bounds.gMinZ);
                        }
                        // The alignment penalty is at most 0.5, so it only decides between
                        // candidates whose face distances are within half a unit.
                        double score = distance + (1.0 - dominantAlignment) * 0.5;
                        var c = centroids[j];
                        double dist = (c.X - x_surf) * (c.X - x_surf) + (c.Y - y_surf) * (c.Y - y_surf) + (c.Z - z_surf) * (c.Z - z_surf);
                        // Scores within 1e-6 count as tied, and the smaller squared distance
                        // between father centroid and surface centroid wins.
                        if (score < bestScore - 1e-6 || (Math.Abs(score - bestScore) <= 1e-6 && dist < bestCentroidDist))
                        {
                            bestScore = score;
                            bestCentroidDist = dist;
                            bestIdx = j;
                        }
                    }
                }
                else
                {
                    // No containment? closest centroid..
                    double minDist = double.MaxValue;
                    // When no padded box holds the centroid, the nearest father centroid is used,
                    // over every father entry including those with invalid boxes.
                    for (int j = 0; j < fatherCount; j++)
                    {
                        var c = centroids[j];
                        double dx = c.X - x_surf;
                        double dy = c.Y - y_surf;
                        double dz = c.Z - z_surf;
                        double dist = dx * dx + dy * dy + dz * dz;
                        if (dist < minDist)
                        {
                            minDist = dist;
                            bestIdx = j;
                        }
                    }
                }
                // bestIdx stays -1 only when there are no father entries.
                var chosenFather = bestIdx >= 0 ? fathers[bestIdx] : null;
                result.Add(chosenFather);
            }
            return result;
        }
        
        /// <summary>
        /// Gives a point's coordinates along the normalised axes, relative to cs.Origin, as plain
        /// dot products. cs must not be null; the callers only pass fathers whose box is valid, and
        /// a valid box needs a frame.
        /// </summary>
        private static void ProjectToLocal(Tekla.Structures.Geometry3d.CoordinateSystem cs, Tekla.Structures.Geometry3d.Vector normX, Tekla.Structures.Geometry3d.Vector normY, Tekla.Structures.Geometry3d.Vector normZ, double gx, double gy, double gz, out double localX, out double localY, out double localZVal)
        {
            double dx = gx - cs.Origin.X;
            double dy = gy - cs.Origin.Y;
            double dz = gz - cs.Origin.Z;
            localX = dx * normX.X + dy * normX.Y + dz * normX.Z;
            localY = dx * normY.X + dy * normY.Y + dz * normY.Z;
            localZVal = dx * normZ.X + dy * normZ.Y + dz * normZ.Z;
        }
        #endregion
    }
}
