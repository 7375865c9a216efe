/*
 * Converts one input geometry per iteration into a faceted brep and inserts it into the Tekla
 * shape catalog, outputting the shape's name. The geometry is moved onto an optional location
 * plane and meshed with the helper's settings. The shape is then inserted under a shared catalog
 * lock, and model Breps that used the replaced names are pointed at the new name.
 * _nowCreatedShapes and _lastCreatedShapes are indexed by iteration, so a renamed shape can
 * replace the one made at the same index in the previous solution. AfterSolveInstance merges the
 * two lists after each solve.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Properties;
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
using static Grasshopper.Kernel.GH_ActiveObject;
using static Tekla.Structures.Model.ModelObject;
using Brep = Tekla.Structures.Model.Brep;
using Plane = Rhino.Geometry.Plane;
using Object = System.Object;

namespace GTLink.Components
{
    public class CreateShapeComponent : TeklaComponentBase
    {

        MeshingComponentHelper MeshingHelper;
        public string TSPluginGuid { get; set; }

        /// <summary>
        /// When false, the shape created at the same iteration index in the previous solution is
        /// deleted after a rename, unless a shape made earlier in this solution already uses its
        /// name.
        /// </summary>
        private bool _keepAllInsertedShapes;
        private bool _keepAllInsertedShapesEnabled;
        /// <summary>
        /// Shapes from earlier solutions, indexed by DA.Iteration and rebuilt in
        /// AfterSolveInstance.
        /// </summary>
        private List<ShapeItem> _lastCreatedShapes;
        /// <summary>
        /// Shapes inserted during the current solution, in iteration order; cleared after each
        /// solve.
        /// </summary>
        private List<ShapeItem> _nowCreatedShapes;

        public CreateShapeComponent() : base(ParamInfos.CreateShapeComponent)
        {
            MeshingHelper = new MeshingComponentHelper(this);
            _keepAllInsertedShapes = false;
            _keepAllInsertedShapesEnabled = true;
            _lastCreatedShapes = new List<ShapeItem>();
            _nowCreatedShapes = new List<ShapeItem>();
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {

            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(
                menu,
                ParamInfos.KeepAllInsertedShapes.Name,
                keepAllInsertedShapesMenuItem_Clicked,
                _keepAllInsertedShapesEnabled,
                _keepAllInsertedShapes).ToolTipText = ParamInfos.KeepAllInsertedShapes.Description;
            Menu_AppendSeparator(menu);

            MeshingHelper.AppendAdditionalComponentMenuItems(menu);
        }
        /// <summary>
        /// Records the undo before flipping the flag, then refreshes the message and re-solves so
        /// the new mode takes effect.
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
            // If the key is absent, the field keeps its current value. Message is refreshed only
            // on the next solve.
            reader.TryGetBoolean(ParamInfos.KeepAllInsertedShapes.Name, ref _keepAllInsertedShapes);
            MeshingHelper.Read(reader);
            return base.Read(reader);
        }
        private void SetKeepAllMessage()
        {
            Message = _keepAllInsertedShapes ?
                "Keep old shapes on rename" 
                : "Replace old shapes on rename" ;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(
                ParamInfos.ShapeGeometry.Name,
                ParamInfos.ShapeGeometry.NickName,
                ParamInfos.ShapeGeometry.Description,
                GH_ParamAccess.item);
            pManager.AddGeometryParameter(
                ParamInfos.ShapeLocation.Name,
                ParamInfos.ShapeLocation.NickName,
                ParamInfos.ShapeLocation.Description,
                GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddTextParameter(
                ParamInfos.ShapeName.Name,
                ParamInfos.ShapeName.NickName,
                ParamInfos.ShapeName.Description,
                    GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(
                ParamInfos.Shape.Name,
                ParamInfos.Shape.NickName,
                ParamInfos.Shape.Description,
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!IsConnectedToTekla(showErrorMessage: true))
            {
                return;
            }

            // The iteration index gives the default name its suffix and picks the matching entry
            // in _lastCreatedShapes.
            int i = DA.Iteration;


            IGH_GeometricGoo geom = null;
            IGH_GeometricGoo location = null;

            // Missing geometry warns and returns without setting the output.
            if (!DA.GetData(ParamInfos.ShapeGeometry.Name, ref geom) || geom == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "The Geometry input is null or empty");
                return;
            }

            DA.GetData(ParamInfos.ShapeLocation.Name, ref location);

            Plane plane = GeometryRhino2Tekla.GetItemPlane(location);

            // The geometry is transformed only when the location plane differs from WorldXY.
            if (plane != Plane.WorldXY)
            {
                geom = GeometryHelper.TransformGeometry(geom, plane);
            }

            MeshingParametersEx mp = MeshingHelper.GetMeshingParameters();
            SetKeepAllMessage();
            FacetedBrep fb = GeometryRhino2Tekla.GetFacetedBrep(geom,out String error, mp);

            // The meshing error text is reported as a warning even when a brep was still produced.
            if (!String.IsNullOrWhiteSpace(error))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    error);
            }

            if (fb == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Unable to create valid meshes from provided geometry. Try adjusting the meshing with external components.");
                return;
            }

            string shapeName = null;

            if (!DA.GetData(ParamInfos.ShapeName.Name, ref shapeName) ||
                String.IsNullOrWhiteSpace(shapeName))
            {
                // The default name is "_", then a hash requested with length 22 (from the instance
                // GUID, plus the plugin GUID when set), then "_" and the iteration. At iteration 3
                // that gives 1+22+2 = 25 characters, within the 30-character limit.
                if(TSPluginGuid != null)
                {
                    shapeName = "_" + GuidHandler.GetHash(InstanceGuid.ToString() + TSPluginGuid, 22);
                }
                else
                {
                    shapeName = "_" + GuidHandler.GetHash(InstanceGuid, 22);
                }
            

                shapeName += "_" + i.ToString();
            }

            // Names are trimmed and spaces become underscores before the length check.
            shapeName = shapeName.Trim().Replace(' ', '_');

            // A 35-character name keeps only its first 30 characters, so names that differ only
            // after that point collide.
            if(shapeName.Length > 30)
            {
                shapeName = shapeName.Substring(0, 30);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "Shape names can be max 30 char, so the shape name was truncated to \"" + shapeName + "\". Watch out for duplicates because of this.");
            }

            ShapeItem shape = new ShapeItem
            {
                Name = shapeName,
                ShapeFacetedBrep = fb,
                UpAxis = ShapeUpAxis.AboveZAxis
            };

            try
            {
                // The lock serializes catalog changes with other code using
                // Locks.ShapeCatalogLock.
                lock (Locks.ShapeCatalogLock)
                {
                    HashSet<ShapeItem> oldShapes = new HashSet<ShapeItem>();
                    oldShapes.Add(shape); //if the shape already exist (for example upon undo), we need to remove the old one first

                    // The name check stops a rename from deleting a shape that another iteration
                    // of this same solution has just inserted.
                    if(!_keepAllInsertedShapes && _lastCreatedShapes != null)
                    {
                        //if we are renaming old shape
                        if (_lastCreatedShapes.Count > i && !_nowCreatedShapes.Select(s => s.Name).Contains(_lastCreatedShapes[i].Name))
                        {
                            oldShapes.Add(_lastCreatedShapes[i]);
                        }
                    }

                    // Breps that reference the old names are collected before deletion so they can
                    // be repointed afterwards.
                    List<Brep> brepsToChange = GetItemsWithShapes(oldShapes);

                    foreach (ShapeItem s in oldShapes)
                    {
                        s.Delete();
                    }
                
                    ShapeHelper.ApplyBrepNormals(shape);

                    // The call takes the shape by ref, so the stored and recorded object is
                    // whatever insertion leaves in the variable.
                    ShapeHandler.InsertShapeAllowGeometricDuplicates(ref shape);
                    _nowCreatedShapes.Add(shape);

                    //change the old shape profile to new one so that it will still correspond the 
                    //instances included in these brep

                    foreach (Brep b in brepsToChange)
                    {
                        // Each affected Brep gets the new profile name and is modified, so it
                        // keeps referring to a catalog shape.
                        b.Profile.ProfileString = shapeName;
                        b.Modify();
                    }
                }

                // A commit happens here only when no plugin GUID is set.
                if(TSPluginGuid == null)
                {
                    ModelInteractor.CommitChanges();
                }
                
            }
            catch (Exception ex)
            {
                // Any failure in deletion, insertion or Brep modification is reported as an error
                // and leaves the output unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Error when deleting and inserting ShapeItem: " + ex.Message);
                return;
            }

            DA.SetData(ParamInfos.Shape.Name, shapeName);
        }

        /// <summary>
        /// Scans every BREP object in the model and keeps those whose profile string exactly equals
        /// one of the given shape names.
        /// </summary>
        private List<Brep> GetItemsWithShapes(IEnumerable<ShapeItem> shapes)
        {
            List<Brep> ret = new List<Brep>();
            List<String> names = shapes.Select(s => s.Name).ToList();

            foreach (Brep b in ModelInteractor.Model.GetModelObjectSelector().GetAllObjectsWithType(ModelObjectEnum.BREP)) {
                if (names.Contains(b.Profile.ProfileString))
                {
                    ret.Add(b);  
                }
            }

            return ret;
        }

        protected override void AfterSolveInstance()
        {
            // New shapes overwrite the leading entries, and older entries past the new count
            // survive. With 5 previous shapes and 3 new ones, the result is the 3 new shapes
            // followed by old entries 3 and 4.
            _lastCreatedShapes = _nowCreatedShapes.Concat(_lastCreatedShapes.Skip(_nowCreatedShapes.Count)).ToList();
            _nowCreatedShapes = new List<ShapeItem>();
            base.AfterSolveInstance();
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;
        
        protected override Bitmap Icon => Resources.CreateShape;

    }
}
