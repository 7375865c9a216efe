/*
 * Turns Rhino geometry into a faceted brep and stores it as a named shape in the Tekla shape
 * catalog, returning the shape name. The optional point or line input moves and turns the geometry
 * first, and the meshing helper supplies the meshing settings. Each solve records the shapes it
 * inserts per iteration in _nowCreatedShapes, and AfterSolveInstance merges them into
 * _lastCreatedShapes. The next solve uses that list to delete the shape the same iteration made
 * before, unless the keep-all option is on. Brep parts that use a replaced shape name are pointed
 * at the new name.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Tools;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Catalogs;
using Tekla.Structures.CatalogInternal;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using TG = Tekla.Structures.Geometry3d;
using Brep = Tekla.Structures.Model.Brep;
using Object = System.Object;

namespace GTLink.Components
{
    /// <summary>
    /// Deprecated and only here for compatibility.
    /// </summary>
    public class CreateShapeComponentOBSOLETE : TeklaComponentBase
    {
        MeshingComponentHelper MeshingHelper;

        /// <summary>
        /// When true, shapes inserted by earlier solves stay in the catalog after the name changes;
        /// when false, they are deleted.
        /// </summary>
        bool _keepAllInsertedShapes = false;
        bool _keepAllInsertedShapesEnabled = true;
        /// <summary>
        /// Indexed by Grasshopper iteration: entry i is the shape that iteration i inserted on a
        /// previous solve.
        /// </summary>
        List<ShapeItem> _lastCreatedShapes = new List<ShapeItem>();
        List<ShapeItem> _nowCreatedShapes = new List<ShapeItem>();

        /// <summary>
        /// When set, it is mixed into the generated shape name and the model commit after insertion
        /// is skipped.
        /// </summary>
        public string TSPluginGuid { get; set; } = null;
        public CreateShapeComponentOBSOLETE() : base(ParamInfos.CreateShapeComponent)
        {
            MeshingHelper = new MeshingComponentHelper(this);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, ParamInfos.KeepAllInsertedShapes.Name, keepAllInsertedShapesMenuItem_Clicked, _keepAllInsertedShapesEnabled, _keepAllInsertedShapes).ToolTipText = ParamInfos.KeepAllInsertedShapes.Description;

            Menu_AppendSeparator(menu);
            MeshingHelper.AppendAdditionalComponentMenuItems(menu);
        }

        /// <summary>
        /// Records an undo step before flipping the flag, then expires the solution so the catalog
        /// is brought in line with the new setting.
        /// </summary>
        private void keepAllInsertedShapesMenuItem_Clicked(Object sender, EventArgs e)
        {
            RecordUndoEvent(ParamInfos.KeepAllInsertedShapes.Name + " Changed");
            _keepAllInsertedShapes = !_keepAllInsertedShapes;
            SetKeepAllMessage();
            ExpireSolution(true);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean(ParamInfos.KeepAllInsertedShapes.Name, _keepAllInsertedShapes);
            MeshingHelper.Write(writer);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetBoolean leaves the field unchanged when the key is absent, so files saved
            // without it load with keep-all off.
            reader.TryGetBoolean(ParamInfos.KeepAllInsertedShapes.Name, ref _keepAllInsertedShapes);
            MeshingHelper.Read(reader);
            return base.Read(reader);
        }

        private void SetKeepAllMessage()
        {
            Message = _keepAllInsertedShapes ? "Keep old shapes on rename" : "Replace old shapes on rename";
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(ParamInfos.ItemGeometry.Name, ParamInfos.ItemGeometry.NickName, ParamInfos.ItemGeometry.Description, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ParamInfos.ItemPointOrLine.Name, ParamInfos.ItemPointOrLine.NickName, ParamInfos.ItemPointOrLine.Description, GH_ParamAccess.item); pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.ShapeName.Name, ParamInfos.ShapeName.NickName, ParamInfos.ShapeName.Description, GH_ParamAccess.item); pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Shape.Name, ParamInfos.Shape.NickName, ParamInfos.Shape.Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!IsConnectedToTekla(true))
                return;

            int iteration = DA.Iteration;
            IGH_GeometricGoo geometryInput = null;
            IGH_GeometricGoo pointOrLineInput = null;

            if (!DA.GetData(ParamInfos.ItemGeometry.Name, ref geometryInput) || geometryInput == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The Geometry input is null or empty");
                return;
            }

            DA.GetData(ParamInfos.ItemPointOrLine.Name, ref pointOrLineInput);

            // Only when endpoints come back is the geometry duplicated and transformed; otherwise
            // it is used where it is.
            var endPoints = GeometryRhino2Tekla.GetCurveEndpoints(pointOrLineInput);
            if (endPoints != null)
            {
                geometryInput = geometryInput.DuplicateGeometry();
                // The first endpoint is moved to the world origin.
                var moveToOrigin = Transform.Translation(-GeometryHelper.GetRhinoVector(endPoints.Item1));
                // A second, distinct endpoint also turns the curve direction onto the world X
                // axis.
                if (endPoints.Item2 != null && endPoints.Item2 != endPoints.Item1)
                {
                    Point3d pOrigin = new Point3d(0, 0, 0);
                    Vector3d curveDirection = GeometryHelper.GetRhinoVector(endPoints.Item2 - endPoints.Item1);
                    Vector3d xAxis = new Vector3d(1, 0, 0);
                    Transform rot;
                    // The vector-to-vector rotation has no single axis for opposite vectors, so a
                    // half turn about the origin is used instead.
                    if (Vector3d.VectorAngle(curveDirection, xAxis) == Math.PI) //Can't rotate between opposite vectors
                        rot = Transform.Rotation(Math.PI, pOrigin);
                    else
                        rot = Transform.Rotation(curveDirection, xAxis, pOrigin);
                    // Multiplying in this order applies the translation first and the rotation
                    // second.
                    moveToOrigin = rot * moveToOrigin;
                }
                geometryInput = geometryInput.Transform(moveToOrigin);
            }

            var meshingParameters = MeshingHelper.GetMeshingParameters();

            // Set here as well, because Read restores the flag without refreshing the message.
            SetKeepAllMessage();
            var brep = GeometryRhino2Tekla.GetFacetedBrep(geometryInput, out string message, meshingParameters);
            if (!string.IsNullOrWhiteSpace(message))
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);

            if (brep == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create valid meshes from provided geometry. Try adjusting the meshing with external components.");
                return;
            }

            string shapeName = null;
            // Without a usable name, one is built from a hash of the instance GUID (plus
            // TSPluginGuid if set) and the iteration. For example, iteration 3 gives "_" + hash +
            // "_3", so each iteration gets its own name.
            if (!DA.GetData(ParamInfos.ShapeName.Name, ref shapeName) || string.IsNullOrWhiteSpace(shapeName))
            {
                if (TSPluginGuid != null)
                    shapeName = "_" + GuidHandler.GetHash(InstanceGuid.ToString() + TSPluginGuid, 22);
                else
                    shapeName = "_" + GuidHandler.GetHash(this.InstanceGuid, 22);
                shapeName += "_" + iteration.ToString();
            }

            // Trimming happens before the 30-character check, and inner spaces become underscores.
            shapeName = shapeName.Trim().Replace(' ', '_');
            if (shapeName.Length > 30)
            {
                shapeName = shapeName.Substring(0, 30);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Shape names can be max 30 char, so the shape name was truncated to \"{shapeName}\". Watch out for duplicates because of this.");
            }

            ShapeItem item = new ShapeItem()
            {
                Name = shapeName,
                ShapeFacetedBrep = brep,
                UpAxis = ShapeUpAxis.Z_Axis
            };

            try
            {
                // The shared lock keeps the delete, insert and part updates of concurrent solves
                // from interleaving on the catalog.
                lock (Locks.ShapeCatalogLock)
                {
                    // The new item is listed so that parts already using its name are collected
                    // and deleted along with the old shapes.
                    HashSet<ShapeItem> itemsToDelete = new HashSet<ShapeItem>();
                    itemsToDelete.Add(item);

                    // Only used when keep-all is off and the previous solve produced a shape at
                    // this same iteration index.
                    if (!_keepAllInsertedShapes && _lastCreatedShapes != null && _lastCreatedShapes.Count > iteration)
                    {
                        //Don't delete the item if it's not the only instance with that name (happens when this component is run multiple times in a loop)
                        if (!_nowCreatedShapes.Select(s => s.Name).Contains(_lastCreatedShapes[iteration].Name))
                            itemsToDelete.Add(_lastCreatedShapes[iteration]);
                    }

                    // Parts are looked up before the deletions, while their profile strings still
                    // name the old shapes.
                    var itemsWithShapes = GetItemsWithShapes(itemsToDelete);

                    foreach (ShapeItem shapeItem in itemsToDelete)
                        shapeItem.Delete();

                    ShapeHelper.ApplyBrepNormals(item);

                    ShapeHandler.InsertShapeAllowGeometricDuplicates(ref item);

                    _nowCreatedShapes.Add(item);

                    // Every part that used a deleted name, including the old name of this
                    // iteration, is switched to the new shape name and modified.
                    foreach (Brep part in itemsWithShapes)
                    {
                        part.Profile.ProfileString = shapeName;
                        part.Modify();
                    }
                }

                if (TSPluginGuid == null)
                    ModelInteractor.CommitChanges(); //Must commit otherwise the shape does not exist if the shape is created in a loop
            }
            catch (Exception ex)
            {
                // On any failure the output is left unset for this iteration.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error when deleting and inserting ShapeItem: " + ex.Message);
                return;
            }

            DA.SetData(ParamInfos.Shape.Name, shapeName);
        }

        /// <summary>
        /// Scans every brep object in the model and keeps those whose profile string equals one of
        /// the given shape names.
        /// </summary>
        private List<Brep> GetItemsWithShapes(IEnumerable<ShapeItem> shapes)
        {
            var partsToRecreate = new List<Brep>();

            var shapeNames = shapes.Select(s => s.Name).ToList();

            foreach (Brep part in ModelInteractor.Model.GetModelObjectSelector().GetAllObjectsWithType(ModelObject.ModelObjectEnum.BREP))
            {
                if (shapeNames.Contains(part.Profile.ProfileString))
                    partsToRecreate.Add(part);
            }

            return partsToRecreate;
        }

        protected override void AfterSolveInstance()
        {
            // New entries overwrite the first entries and older ones beyond them are kept; for
            // example, 5 previous and 3 new give the 3 new plus previous entries 3 and 4.
            _lastCreatedShapes = _nowCreatedShapes.Concat(_lastCreatedShapes.Skip(_nowCreatedShapes.Count)).ToList();
            _nowCreatedShapes = new List<ShapeItem>();
            base.AfterSolveInstance();
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.CreateShape;
    }
}
