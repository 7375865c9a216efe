/*
 * Builds the solver input for a Grasshopper component that inserts Tekla items from one of three
 * sources: referenced model objects, Rhino geometry converted into faceted-brep shape catalog
 * entries, or connected shape profiles placed along points or lines. GetSolverInput chooses which
 * input sets the output tree shape. It then moves each geometry so its paired curve starts at the
 * origin and points along X, meshes the result into faceted breps, and names each shape from a
 * hash plus its index. The internal-lines toggle and the meshing settings are saved through
 * Write/Read and expire the solution when changed. The bake-and-keep-names command sets a flag
 * only while BakeToTekla runs.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using Rhino.Geometry;
using GTLink.Properties;
using System.Windows.Forms;
using GH_IO.Serialization;
using static GTLink.Tools.GuidHandler;
using Grasshopper.Kernel.Data;
using Tekla.Structures.Geometry3d;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    public abstract class CreateItemBaseComponentOBSOLETE : CreatePartComponent
    {

        /// <summary>
        /// True only inside BakeToTeklaAndKeepShapeName, where it stops GetSolverInput from copying
        /// catalog shapes under freshly hashed names.
        /// </summary>
        private bool _isBakingKeepShapeNames;
        /// <summary>
        /// Enabled state of the bake-and-keep-names menu item; GetSolverInput clears it when
        /// geometry is connected, because those shapes always get generated names, and sets it
        /// otherwise.
        /// </summary>
        private bool _bakeAndKeepShapeNameMenuItemEnabled;
        /// <summary>
        /// Handed to the solver as AllEdgesVisible and stored under the ShowInternalLines parameter
        /// name.
        /// </summary>
        private bool _showInternalLines;
        private bool _showInternalLinesEnabled;




        public override bool ShowDeformingAttributesInput => true;

        /// <summary>
        /// Supplies the meshing menu items, the saved meshing settings and the parameters used when
        /// input geometry is turned into faceted breps.
        /// </summary>
        private MeshingComponentHelper MeshingHelper;



        public CreateItemBaseComponentOBSOLETE(GH_InstanceDescription info, PartAttributes defaultAttributes) : base(info, defaultAttributes)
        {
            _showInternalLines = false;
            _showInternalLinesEnabled = true;

            MeshingHelper = new MeshingComponentHelper(this);
        }

        #region Settings

        /// <summary>
        /// Items are appended in this order: the internal-lines toggle, a separator, then the
        /// meshing helper's entries.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, ParamInfos.ShowInternalLines.Name, ShowInternalLinesMenuItem_Clicked, _showInternalLinesEnabled, _showInternalLines).ToolTipText = ParamInfos.ShowInternalLines.Description;
            Menu_AppendSeparator(menu);
            MeshingHelper.AppendAdditionalComponentMenuItems(menu);
        }

        protected override void AppendAdditionalBakingMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, ParamInfos.BakeToTeklaAndKeepShapeName.Name, BakeAndKeepShapeNameMenuItem_Clicked, _bakeAndKeepShapeNameMenuItemEnabled).ToolTipText = ParamInfos.BakeToTeklaAndKeepShapeName.Description;
        }

        private void BakeAndKeepShapeNameMenuItem_Clicked(object sender, EventArgs e)
        {
            BakeToTeklaAndKeepShapeName();
        }
        /// <summary>
        /// The flag is cleared after BakeToTekla returns so ordinary bakes go back to renaming
        /// shapes.
        /// </summary>
        public void BakeToTeklaAndKeepShapeName()
        {
            _isBakingKeepShapeNames = true;
            BakeToTekla();
            _isBakingKeepShapeNames = false;
        }


        protected override void DoBeforeBaking()
        {

            // Recomputes the solution before the base class's pre-bake step, so the bake works
            // from freshly computed solver input.
            ExpireSolution(true);
            base.DoBeforeBaking();
        }

        private void ShowInternalLinesMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo event is recorded before the flag flips, so undo returns to the earlier
            // setting.
            RecordUndoEvent(ParamInfos.ShowInternalLines.Name + " Changed");
            _showInternalLines = !_showInternalLines;
            ExpireSolution(true);
        }





        /// <summary>
        /// Component settings are written before the base data, and Read takes them back in the
        /// same order.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean(ParamInfos.ShowInternalLines.Name, _showInternalLines);

            MeshingHelper.Write(writer);

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetBoolean leaves the constructor default of false when the key is absent from
            // the file.
            reader.TryGetBoolean(ParamInfos.ShowInternalLines.Name, ref _showInternalLines);

            MeshingHelper.Read(reader);

            return base.Read(reader);
        }

        #endregion

        #region Registration


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both geometry inputs are optional trees, so a component driven only by referenced
            // model objects or profiles still solves.
            pManager.AddGeometryParameter(ParamInfos.ItemGeometry.Name, ParamInfos.ItemGeometry.NickName, ParamInfos.ItemGeometry.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddGeometryParameter(ParamInfos.ItemPointOrLine.Name, ParamInfos.ItemPointOrLine.NickName, ParamInfos.ItemPointOrLine.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaItem);
            base.RegisterOutputParams(pManager);
        }

        #endregion

        #region Solver Inputs

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var ret = new SolverInputs(false, false);

            GH_Structure<GH_Goo<ModelObject>> modelObjectGoos = GetInputModelObjectGoos(DA);

            DA.GetDataTree(ParamInfos.ItemGeometry.Name, out GH_Structure<IGH_GeometricGoo> optionalGeoGoos);
            DA.GetDataTree(ParamInfos.ItemPointOrLine.Name, out GH_Structure<IGH_GeometricGoo> optionalPointOrLineGoos);


            // Geometry or points/lines can still be present without model objects, in which case
            // EmptyInputs stays false and the item is created from them.
            if (optionalGeoGoos.DataCount == 0 && optionalPointOrLineGoos.DataCount == 0 && modelObjectGoos == null) // When referencing a new baked item, this is fine
            {
                ret.EmptyInputs = true;
            }

            // The output tree mirrors the first available driver: referenced model objects, else
            // geometry, else whichever of profiles or points/lines holds more items.
            if (modelObjectGoos != null)
            {
                SetOutputStructure(modelObjectGoos, false, false);
            }
            else
            {
                var profileGoos = GetProfileGoos(DA);
                if (optionalGeoGoos.DataCount != 0)
                {
                    if (profileGoos != null && profileGoos.Any())
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are both geometries and shape profiles connected. The shape profiles will be ignored, and the geometries will be inserted as items with randomly generated shape names. To instead insert items from the provided shape profiles, disconnect the geometries.\n\nTo create a new shape profile with a custom name, use the \"Create Shape\" component.");
                    }
                    SetOutputStructure(optionalGeoGoos, false, false);
                    _bakeAndKeepShapeNameMenuItemEnabled = false;
                }
                else
                {
                    // For example, 3 profiles and 1 line give the profile tree as output; 2 and 2
                    // fall back to the point/line tree.
                    if (profileGoos != null && profileGoos.DataCount > optionalPointOrLineGoos.DataCount)
                    {
                        SetOutputStructure(profileGoos, false, false);
                    }
                    else
                    {
                        SetOutputStructure(optionalPointOrLineGoos, false, false);
                    }
                    _bakeAndKeepShapeNameMenuItemEnabled = true;
                }
            }



            List<ShapeItem> shapeItems = null;
            IList<Tuple<Point, Point>> originalCurvesEndpoints;
            IList<string> profiles = null;

            // Endpoints come from the flattened point/line input and are paired with geometries by
            // index below.
            originalCurvesEndpoints = GeometryRhino2Tekla.GetCurveEndpoints(optionalPointOrLineGoos.FlattenData());

            if (optionalGeoGoos.DataCount != 0)
            {
                var ghGeos = optionalGeoGoos.FlattenData();
                if (originalCurvesEndpoints.Any())
                {
                    // Translate the properly positioned facebreps
                    ghGeos = ghGeos.Select(g => g.DuplicateGeometry()).ToList();
                    // The duplicates made just above keep the transform from moving the upstream
                    // input objects.
                    for (int k = 0; k < ghGeos.Count; k++)
                    {
                        var ghGeo = ghGeos[k];
                        var oldEndpoints = originalCurvesEndpoints.ElementAtOrLast(k);

                        // If it's equal, there is probably no attached curve.
                        // In this case, the function GetCurveEndPoints has set both start and end as the same point.
                        // As such, a direction vector can't be calculated since it would be null. (Important for Tekla 2024 in which .GetNormal() is broken)
                        var transform = Transform.Translation(-GeometryHelper.GetRhinoVector(oldEndpoints.Item1));

                        // For a line from (5,0,0) to (5,10,0), the geometry is shifted by (-5,0,0)
                        // and then turned -90° about Z so the +Y direction lies along +X. An
                        // exactly opposite direction (angle π) uses a π rotation about the Z axis,
                        // because rotating one vector onto its opposite has no unique axis.
                        if (oldEndpoints.Item2 != null && oldEndpoints.Item2 != oldEndpoints.Item1)
                        {
                            var origin = new Point3d(0, 0, 0);
                            var start = GeometryHelper.GetRhinoVector(oldEndpoints.Item2 - oldEndpoints.Item1);
                            var xAxis = new Vector3d(1, 0, 0);
                            Transform rotation = (Vector3d.VectorAngle(start, xAxis) == Math.PI) ? Transform.Rotation(Math.PI, origin) :
                                Transform.Rotation(start, xAxis, origin);
                            transform = rotation * transform;
                        }

                        ghGeo.Transform(transform);
                    }
                }
                else if (modelObjectGoos == null) { originalCurvesEndpoints.Add(new Tuple<Point, Point>(new Point(0, 0, 0), new Point(1000, 0, 0))); }




                // Create the FacetedBreps from meshes and prepare their output as shape catalogues

                var brepMeshingParameters = MeshingHelper.GetMeshingParameters();
                // Breps that fail to mesh come back null and are dropped, so the list can be
                // shorter than the geometry count; non-blank meshing warnings are shown as
                // component warnings.
                var breps = GeometryRhino2Tekla.GetFacetedBreps(ghGeos, out List<string> meshingWarnings, brepMeshingParameters)
                    .Where(b => b != null).ToList();
                foreach (var meshingWarning in meshingWarnings.Where(w => !string.IsNullOrWhiteSpace(w)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, meshingWarning);
                }

                // A partial failure only warns. A total failure ends the solve with null, unless
                // the first input item is itself null, in which case the inputs are treated as
                // empty.
                if (breps.Count != optionalGeoGoos.DataCount)
                {
                    if (!breps.Any())
                    {
                        if (optionalGeoGoos.First() == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"The input data for {ParamInfos.ItemGeometry.Name} is null or invalid.");
                            ret.EmptyInputs = true;
                        }
                        else
                        {


                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to extract valid meshes from the provided geometry. Try to refine the meshing of input geometry using meshing components before connecting it.");
                            ret.BadInputs = true;
                            return null;
                        }
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Not all provided geometry could be converted to valid meshes.");
                    }
                }



                profiles = new List<string>();
                string shortGuid;
                // The 22-character hash keeps names stable across recomputes of the same
                // component, distinct for each external trigger, and new for each bake.
                if (ExternalTrigger)
                {
                    // Prevents recynching the profiles in external triggers, while preventing duplicate profiles
                    shortGuid = GetHash(InstanceGuid.ToString() + ExternalTriggerInstanceGuid, 22);
                }
                else if (IsBaking)
                {
                    // Generates a new guid from baking
                    shortGuid = GetHash(Guid.NewGuid(), 22);
                }
                else
                {
                    // Regular case, stays consistant
                    shortGuid = GetHash(InstanceGuid, 22);
                }
                // Names take the form _<hash>_<index>, so the third brep becomes _<hash>_2.
                profiles = breps.Select((b, i) => "_" + shortGuid + "_" + i.ToString()).ToList();


                // Shape items line up with profiles by index and use VisualStart as their up axis.
                shapeItems = breps.Select((b, i) => new ShapeItem() { Name = profiles[i], ShapeFacetedBrep = b, UpAxis = ShapeUpAxis.VisualStart }).ToList();
            }




            bool dirty = shapeItems == null; // Shape items are null when baking only models!
            var solverInput = new BrepSolverInput()
            {
                ModelObjects = modelObjectGoos == null ? null : modelObjectGoos.Select(g => g.Value).ToList(),
                ShapeItems = shapeItems,
                EndpointsCollection = originalCurvesEndpoints,
                Profiles = profiles,
                AllEdgesVisible = _showInternalLines
            };
            SetPartSolverInputAttributes(DA, solverInput);





            // check for shape capital names and reset them 		           
            if (IsBaking && !_isBakingKeepShapeNames && dirty)
            {
                // When no shapes were built from geometry, a bake that does not keep names copies
                // each catalog shape under a new _<hash>_<i> name, falling back to the default
                // attribute profile if no profiles were given. A profile that the catalog Select
                // call does not find gets no shape item but still keeps its new name.
                var profilesToBake = solverInput.Profiles != null && solverInput.Profiles.Any() ? solverInput.Profiles
                        : new string[] { _defaultAttributes.Profile };

                var bakedShortGuid = GetHash(Guid.NewGuid(), 22);
                var bakedProfiles = Enumerable.Range(0, profilesToBake.Count()).Select(i => "_" + bakedShortGuid + "_" + i).ToList();
                var bakedShapeItems = new List<ShapeItem>();
                for (int i = 0; i < profilesToBake.Count(); i++)
                {
                    var profileToBake = profilesToBake[i];
                    var bakedProfile = bakedProfiles[i];
                    var shapeICatalogTest = new ShapeItem { Name = profileToBake };
                    if (shapeICatalogTest.Select())
                    {
                        // Copied shapes use the Z axis as up axis, unlike the VisualStart axis
                        // given to shapes built from geometry.
                        var bakedShapeItem = new ShapeItem { Name = bakedProfile, ShapeFacetedBrep = shapeICatalogTest.ShapeFacetedBrep, UpAxis = ShapeUpAxis.Z_Axis };
                        bakedShapeItems.Add(bakedShapeItem);
                    }
                }
                solverInput.Profiles = bakedProfiles;
                solverInput.ShapeItems = bakedShapeItems;

            }

            ret.Add(solverInput);
            return ret;
        }

        #endregion
    }
}
