/*
 * Holds Tekla Structures model objects as a Grasshopper parameter. Users reference objects from
 * the current Tekla selection or by interactive picking, and the parameter filters them against an
 * optional list of allowed types. After each data collection it reuses cached instances per
 * identifier and selects new ones in Tekla. The references are written to the Grasshopper file as
 * GUID-based info strings tagged with the model name, and reading rebuilds them by GUID when the
 * same model is open. Viewport preview comes from a geometry cache that is rebuilt lazily whenever
 * ClearData, RefreshModelObjects, UpdateObjectIdentifiers or a data collection marks it dirty.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO;
using GH_IO.Serialization;
using GTLink.Tools;
using GTLink.Properties;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Point = Rhino.Geometry.Point;
using BooleanPart = Tekla.Structures.Model.BooleanPart;
using Line = Rhino.Geometry.Line;
using Plane = Rhino.Geometry.Plane;
using Brep = Tekla.Structures.Model.Brep;
using Mesh = Rhino.Geometry.Mesh;

namespace GTLink.Types
{
    public class TeklaModelObjectParam : TeklaParamBase<ModelObject>, IGH_PreviewObject
    {
        #region preview state

        /// <summary>
        /// Allowed ModelObject subtypes; null means every type is accepted. The first entry also
        /// supplies TypeName.
        /// </summary>
        private IEnumerable<Type> _types;
        protected static readonly string _externalTriggerString = "_ExternalTrigger";

        /// <summary>
        /// MOInfo list last read from or written to the file. Write falls back on it when the
        /// current references contain an invalid identifier, and it is kept after reading a file
        /// from a different model.
        /// </summary>
        private List<MOInfo> _savedObjects = new List<MOInfo>();
        /// <summary>
        /// Model name that the saved infos belong to; Read compares it with the open model to
        /// decide whether to rebuild the objects.
        /// </summary>
        private string _savedModelID;
        /// <summary>
        /// Maps identifiers to the first instance seen for them while the parameter has no sources,
        /// so later collections swap in that same instance. ClearData, RefreshModelObjects and
        /// UpdateObjectIdentifiers empty it.
        /// </summary>
        private readonly Dictionary<Identifier, ModelObject> _knownObjectsDict = new Dictionary<Identifier, ModelObject>();
        /// <summary>
        /// Messages raised during picking; OnVolatileDataCollected adds them to the parameter and
        /// then clears the list.
        /// </summary>
        private List<GH_RuntimeMessage> _promptMessages = new List<GH_RuntimeMessage>();

        // ---- per-frame geometry cache (perf) ----
        private bool _previewCacheDirty = true;
        /// <summary>
        /// Null until the first rebuild; each rebuild replaces the whole object rather than editing
        /// it.
        /// </summary>
        private PreviewGeometryCache _previewCache;

        /// <summary>
        /// LineThicknesses and PolylineThicknesses run parallel by index to Lines and Polylines; a
        /// value of -1 means the viewport's default curve thickness is used.
        /// </summary>
        private sealed class PreviewGeometryCache
        {
            public readonly List<Point3d> Points = new List<Point3d>();
            public readonly List<Line> Lines = new List<Line>();
            public readonly List<int> LineThicknesses = new List<int>();
            public readonly List<Circle> Circles = new List<Circle>();
            public readonly List<Arc> Arcs = new List<Arc>();
            public readonly List<PolyCurve> PolyCurves = new List<PolyCurve>();
            public readonly List<Plane> Planes = new List<Plane>();
            public readonly List<Polyline> Polylines = new List<Polyline>();
            public readonly List<int> PolylineThicknesses = new List<int>();
            public readonly List<Point3d[]> Polygons = new List<Point3d[]>();
            public readonly List<Mesh> Meshes = new List<Mesh>();
            public readonly List<Mesh> ShadedMeshes = new List<Mesh>();
        }

        /// <summary>
        /// None turns drawing off. Control objects, cut planes, fittings, chamfers and rebar
        /// geometry are drawn the same way under every other style; only the remaining objects
        /// depend on Lines, Wireframe or Shaded.
        /// </summary>
        public enum PreviewStyleEnum
        {
            None,
            Lines,
            Wireframe,
            Shaded
        }

        /// <summary>
        /// Read while the preview cache is being built; the constructor sets it to Lines.
        /// </summary>
        public PreviewStyleEnum PreviewStyle { get; set; }
        /// <summary>
        /// When true, OnVolatileDataCollected skips type filtering, identifier caching and
        /// selecting objects in Tekla.
        /// </summary>
        protected bool _dontSelectObjects;
        public bool DontSelectObjects { get => _dontSelectObjects; set => _dontSelectObjects = value; }

        #endregion

        #region Initialization

        /// <summary>
        /// Uses the generic model-object description with no type list, so any ModelObject is
        /// accepted.
        /// </summary>
        public TeklaModelObjectParam() : this(ParamInfos.ModelObjectParam)
        {
        }

        public TeklaModelObjectParam(GH_InstanceDescription tag, params Type[] types) : base(tag)
        {
            // An empty type array becomes null so that "no filter" is a single null check
            // everywhere.
            _types = types.Any() ? types : null;
            PreviewStyle = PreviewStyleEnum.Lines;
        }

        public TeklaModelObjectParam(GH_InstanceDescription tag, GH_ParamAccess access, params Type[] types) : this(tag, types)
        {
            // Access is set after the chained constructor has stored the types and preview style.
            Access = access;
        }

        public TeklaModelObjectParam(GH_InstanceDescription tag, GH_ParamAccess access, bool dontSelectObjects, params Type[] types) : this(tag, types)
        {
            Access = access;
            _dontSelectObjects = dontSelectObjects;
        }

        public override void CreateAttributes()
        {
            // Swaps the default attributes for the Tekla-specific ones used for this parameter's
            // canvas object.
            m_attributes = new TeklaModelObjectParamAttributes(this);
        }

        #endregion

        #region Menu

        /// <summary>
        /// Update and Delete are offered only on floating parameters, not on component inputs or
        /// outputs. Update is disabled when wires feed the parameter, because then the data comes
        /// from upstream.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            if (Kind == GH_ParamKind.floating)
            {
                Menu_AppendSeparator(menu);
                ToolStripMenuItem tsmi_Fetch = Menu_AppendItem(menu, ParamInfos.UpdateParameter.Name, UpdateParameterMenuItem_Clicked, Resources.Menu_Synchronize);
                if (SourceCount == 0)
                {
                    tsmi_Fetch.Enabled = true;
                    tsmi_Fetch.ToolTipText = ParamInfos.UpdateParameter.Description;
                }
                else
                {
                    tsmi_Fetch.Enabled = false;
                    tsmi_Fetch.ToolTipText = "This parameter is connected upstreams. Refresh upstream components to refresh these objects.";
                }
            }

            // Zoom is added for every parameter kind.
            ToolStripMenuItem tsmi_Zoom = Menu_AppendItem(menu, ParamInfos.ZoomToTeklaObjects.Name, ZoomMenuItem_Clicked, Resources.Menu_ZoomIn);
            tsmi_Zoom.ToolTipText = ParamInfos.ZoomToTeklaObjects.Description;

            if (Kind == GH_ParamKind.floating)
            {
                ToolStripMenuItem tsmi_Delete = Menu_AppendItem(menu, ParamInfos.DeleteTeklaObjects.Name, DeleteMenuItem_Clicked);
                tsmi_Delete.ToolTipText = ParamInfos.DeleteTeklaObjects.Description;
            }
        }

        private void UpdateParameterMenuItem_Clicked(object sender, EventArgs e)
        {
            RefreshModelObjects();
        }

        private void ZoomMenuItem_Clicked(object sender, EventArgs e)
        {
            ZoomToTeklaObjects();
        }

        /// <summary>
        /// Highlights the referenced objects, then runs Tekla's zoom-to-selected command. Any
        /// exception from connecting or from the script is swallowed, so the menu action cannot
        /// throw.
        /// </summary>
        public void ZoomToTeklaObjects()
        {
            this.HighlightObjects();
            try
            {
                TeklaStructures.Connect();
                TeklaStructures.ExecuteScript("akit.Callback(\"acmdZoomToSelected\", \"\", \"main_frame\");");
            }
            catch { }
        }

        /// <summary>
        /// The menu runs the delete with async false and clearOutput true.
        /// </summary>
        private void DeleteMenuItem_Clicked(object sender, EventArgs e)
        {
            bool runAsync = false;
            bool clearOutput = true;
            DeleteObjects(runAsync, clearOutput);
        }

        /// <summary>
        /// Deletes from the Tekla model every held object whose identifier is still valid, then
        /// empties all data and expires downstream objects. The finally block makes sure
        /// SolvingFinished is called even if a Delete throws partway through.
        /// </summary>
        public virtual void DeleteObjects(bool async = true, bool clearOutput = false)
        {
            UnHighlightObjects();

            try
            {
                TeklaSolverService.SolvingStarted();

                foreach (GH_Goo<ModelObject> d in this.m_data.AllData(true))
                {
                    // Objects with invalid identifiers, for example ones already removed from the
                    // model, are skipped.
                    if (d.Value.Identifier.IsValid())
                        d.Value.Delete();
                }
            }
            finally
            {
                TeklaSolverService.SolvingFinished();
            }

            // ClearData also empties the identifier cache and marks the preview dirty before the
            // persistent and volatile stores are cleared.
            this.ClearData();
            this.VolatileData.Clear();
            this.PersistentData.Clear();
            OnObjectChanged(TypeName);
            this.ExpireDownStreamObjects();
        }
        #endregion

        #region SolveInstance

        /// <summary>
        /// Gives the base class an empty TeklaModelObjectGoo to fill.
        /// </summary>
        protected override GH_Goo<ModelObject> InstantiateT()
        {
            return new TeklaModelObjectGoo();
        }

        /// <summary>
        /// Short name of the first allowed type, otherwise of ModelObject. For example, types
        /// {Beam, ContourPlate} give the Beam short name.
        /// </summary>
        public override string TypeName
        {
            get
            {
                if (_types != null)
                    return _types.First().ToShortString();
                else
                    return typeof(ModelObject).ToShortString();
            }
        }

        /// <summary>
        /// Runs after every input collection. It shows queued pick messages, drops items whose type
        /// is not allowed, and for unwired parameters caches instances and selects them in Tekla.
        /// </summary>
        protected override void OnVolatileDataCollected()
        {
            // mark preview cache dirty whenever input data collection finishes
            _previewCacheDirty = true;

            if (_dontSelectObjects)
                return;

            // Nothing beyond the dirty flag happens while Tekla is not connected, and any queued
            // messages stay in the list until a later collection.
            if (!IsConnectedToTekla(true))
                return;

            // The queued messages are added to the parameter here, and clearing the list
            // afterwards makes each one appear only once.
            if (_promptMessages.Any())
            {
                foreach (var message in _promptMessages)
                    AddRuntimeMessage(message.Type, message.Message);

                _promptMessages.Clear();
            }

            foreach (var branch in this.m_data.Branches)
            {
                for (int i = 0; i < branch.Count; i++)
                {
                    var d = branch[i];
                    if (d == null)
                        continue;

                    var moToCheck = d.Value;
                    if (moToCheck == null)
                        continue;

                    Type oType = moToCheck.GetType();

                    // The type check is the same one used by Write and the pickers: an item passes
                    // if any allowed type is assignable from its runtime type.
                    if (_types == null || _types.Any(t => t.IsAssignableFrom(oType)))
                    {
                        // Only referenced data is treated this way. A known identifier is replaced
                        // by its cached instance. A new, valid identifier is stored and its object
                        // is loaded with Select. For example, two branches holding identifier X
                        // end up sharing the first instance seen.
                        if (SourceCount <= 0)
                        {
                            if (_knownObjectsDict.ContainsKey(moToCheck.Identifier))
                                branch[i].Value = _knownObjectsDict[moToCheck.Identifier];
                            else
                            {
                                if (moToCheck.Identifier.IsValid())
                                {
                                    _knownObjectsDict.Add(moToCheck.Identifier, moToCheck);
                                    moToCheck.Select();
                                }
                            }
                        }
                    }
                    else
                    {
                        // The rejected item is set to null in its branch, so it stays as an empty
                        // slot and is not removed.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        $"{Name} param: Input object of type {d.TypeName} could not be converted to {TypeName}");
                        branch[i] = null;
                    }

                }
            }
        }

        public override void ClearData()
        {
            _knownObjectsDict.Clear();
            _previewCacheDirty = true;
            base.ClearData();
        }

        /// <summary>
        /// Emptying the cache makes the next collection store and Select every object again, which
        /// reloads their properties; the solution is then expired.
        /// </summary>
        public void RefreshModelObjects(bool recompute = true)
        {
            this._knownObjectsDict.Clear();
            _previewCacheDirty = true;
            this.ExpireSolution(recompute);
        }

        /// <summary>
        /// Looks up each referenced object's identifier again from its GUID in the current model
        /// and assigns it through the base Tekla object type. This does not expire the solution.
        /// </summary>
        public void UpdateObjectIdentifiers(bool recompute = true)
        {
            _knownObjectsDict.Clear();
            _previewCacheDirty = true;
            foreach (ModelObject mo in GetReferencedModelObjects())
            {
                Tekla.Structures.Model.Object tModo = (Tekla.Structures.Model.Object)mo;
                Identifier oldIdenf = tModo.Identifier;
                Identifier newIdnf = ModelInteractor.Model.GetIdentifierByGUID(oldIdenf.GUID.ToString());
                tModo.Identifier = newIdnf;
            }
        }

        /// <summary>
        /// Flattens the volatile data in tree order, skipping nulls; the result is lazy, so each
        /// enumeration walks the data again.
        /// </summary>
        public virtual IEnumerable<ModelObject> GetReferencedModelObjects()
        {
            return base.VolatileData.AllData(true).Select(d => ((GH_Goo<ModelObject>)d).Value);
        }

        #endregion

        #region Persistency

        /// <summary>
        /// Reads only the base parameter data, without rebuilding objects from Tekla.
        /// </summary>
        public bool BaseRead(GH_IReader reader)
        {
            return base.Read(reader);
        }

        /// <summary>
        /// Only base data is restored when Tekla is not connected. When it is connected, the
        /// persistent data is replaced with objects rebuilt from the saved infos; any exception is
        /// swallowed and the base result is returned.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            var result = base.Read(reader);

            if (!ModelInteractor.IsConnected())
                return result;

            try
            {
                // A mismatch is only reported when a ModelID entry exists and differs from the
                // open model, so a file without ModelID is treated as coming from the same model.
                bool wrongModel = reader.TryGetString("ModelID", ref _savedModelID)
                                    && _savedModelID != ModelInteractor.ModelName;

                PersistentData.Clear();
                var selModelObjects = GetSavedObjects(reader, _savedObjects, wrongModel);

                SetPersistentData(selModelObjects.Select(b => new TeklaModelObjectGoo(b)));
            }
            catch { }

            return result;

        }

        /// <summary>
        /// Reads the indexed entries "ModelObjectInfos" 0, 1, 2 and so on until one is missing. For
        /// a different model it returns an empty list but keeps the infos in _savedObjects; Write
        /// then finds no references and writes those infos back unchanged.
        /// </summary>
        private List<ModelObject> GetSavedObjects(GH_IReader reader, List<MOInfo> moInfos, bool wrongModel)
        {
            var tmpLst = new List<ModelObject>();
            moInfos.Clear();

            string item = null;
            int i = 0;

            while (reader.TryGetString("ModelObjectInfos", i++, ref item))
                moInfos.Add(MOInfo.Parse(item));

            if (!wrongModel)
            {
                foreach (var moInfo in moInfos)
                {
                    // Entries without a GUID, or with one shorter than the 32 hex digits of a
                    // GUID, are skipped.
                    if (moInfo != null &&
                        moInfo.Guid != null &&
                        moInfo.Guid.Length >= 32)
                    {
                        Identifier tmpIdentfr = ModelInteractor.Model.GetIdentifierByGUID(moInfo.Guid);
                        if (tmpIdentfr.IsValid())
                        {
                            // Creates an instance of the saved type with its parameterless
                            // constructor, assigns the identifier found by GUID, and calls Select
                            // to load the object from the model. GUIDs that no longer resolve are
                            // dropped.
                            var mo = (ModelObject)Activator.CreateInstance(moInfo.Type);
                            mo.Identifier = tmpIdentfr;
                            mo.Select();
                            tmpLst.Add(mo);
                        }
                    }

                }
                // Once the objects are rebuilt, the infos are cleared, and the next Write
                // regenerates them from the live references.
                moInfos.Clear();
            }

            return tmpLst;
        }

        public bool BaseWrite(GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// References are saved only for parameters that have no sources and are not outputs; in
        /// those two cases only the base data is written.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            var result = base.Write(writer);

            if (SourceCount > 0)
                return result;

            if (this.Kind == GH_ParamKind.output)
                return result;

            try
            {
                var refObjects = GetReferencedModelObjects();
                if (refObjects.Any())
                {
                    var currModelObjectInfos = new List<MOInfo>();
                    foreach (ModelObject mo in refObjects)
                    {

                        Type oType = mo.GetType();

                        // Referenced objects whose type is not allowed are left out without a
                        // message.
                        if (_types == null || _types.Any(t => t.IsAssignableFrom(oType)))
                        {
                            // One invalid identifier abandons the whole new list and keeps the
                            // previously saved infos. For example, with three references where the
                            // second was deleted, the old list is written.
                            if (!mo.Identifier.IsValid())
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Object identifier not valid. Object might have been deleted from the Tekla model.");
                                // Restore previous objects if current ones are invalid
                                currModelObjectInfos = _savedObjects;
                                break;
                            }

                            currModelObjectInfos.Add(new MOInfo(mo));
                        }

                    }

                    // This is a reference comparison: the model name is updated only when a new
                    // list was built, not on the fallback.
                    if (currModelObjectInfos != _savedObjects)
                        _savedModelID = ModelInteractor.ModelName;
                    _savedObjects = currModelObjectInfos;
                }
            }
            catch (AggregateException aEx)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Can't get GUIDs from referenced object. New references might not be saved to file. Please restart Rhino and reference in new objects again. " + aEx.Message);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error saving new object references. Please restart Rhino and reference in new objects again. " + ex.Message);
            }

            // Only write if we have actually saved a model name.
            // This prevents overwriting the Chunk with "Null" if values are empty.
            if (_savedObjects.Any() && !String.IsNullOrEmpty(_savedModelID))
            {
                writer.SetString("ModelID", _savedModelID);
            }

            // Write saved objects
            for (int i = 0; i < _savedObjects.Count; i++)
                writer.SetString("ModelObjectInfos", i, _savedObjects[i].GetMOInfoString());

            return result;
        }

        #endregion

        #region Picker

        /// <summary>
        /// The picker mode is narrowed when every allowed type derives from one base class, checked
        /// in the order Part, Reinforcement, BoltGroup, BaseWeld. For example, {Beam, PolyBeam}
        /// gives PICK_ONE_PART; no type list or mixed types keep PICK_ONE_OBJECT.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_Goo<ModelObject> value)
        {
            Picker.PickObjectEnum pickObjectEnum = Picker.PickObjectEnum.PICK_ONE_OBJECT;
            if (_types != null)
            {
                var isPartsType = _types.All(t => typeof(Part).IsAssignableFrom(t));
                var isRebarsType = _types.All(t => typeof(Reinforcement).IsAssignableFrom(t));
                var isBoltsType = _types.All(t => typeof(BoltGroup).IsAssignableFrom(t));
                var isWeldsType = _types.All(t => typeof(BaseWeld).IsAssignableFrom(t));

                if (isPartsType)
                    pickObjectEnum = Picker.PickObjectEnum.PICK_ONE_PART;
                else if (isRebarsType)
                    pickObjectEnum = Picker.PickObjectEnum.PICK_ONE_REINFORCEMENT;
                else if (isBoltsType)
                    pickObjectEnum = Picker.PickObjectEnum.PICK_ONE_BOLTGROUP;
                else if (isWeldsType)
                    pickObjectEnum = Picker.PickObjectEnum.PICK_ONE_WELD;
            }

            // The current Tekla selection is used directly only when exactly one selected object
            // matches and it is not the object already referenced. Two matches, or reaching the
            // already-referenced object, leave selectedObject null, and the user is asked to pick.
            var selModelObjects = ModelInteractor.GetSelectedObjects(true);

            ModelObject selectedObject = null;

            Identifier prevIdentifier = null;
            var refdMos = GetReferencedModelObjects();
            // The previous identifier is only tracked when exactly one object is referenced.
            if (refdMos.Count() == 1)
                prevIdentifier = refdMos.First().Identifier;

            foreach (ModelObject obj in selModelObjects)
            {
                if (_types == null || _types.Any(t => t.IsAssignableFrom(obj.GetType())))
                {
                    if (selectedObject != null)
                    {
                        selectedObject = null;
                        break;
                    }
                    if (obj.Identifier.Equals(prevIdentifier))
                    {
                        break;
                    }
                    selectedObject = obj;
                }
            }

            if (selectedObject == null)
            {
                // An interactive pick that returns null or nothing cancels the prompt and shows a
                // status message.
                var newObjects = PickerHelper.GetModelObjectsFromTekla(this, pickObjectEnum);

                if (newObjects == null || !newObjects.Any())
                {
                    Instances.DocumentEditor.SetStatusBarEvent(new GH_RuntimeMessage("Picking interrupted"));
                    return GH_GetterResult.cancel;
                }

                // Single assumes the one-object pick mode returns exactly one object.
                selectedObject = newObjects.Single();

                // On a type mismatch the error is queued for the next collection and success is
                // returned without assigning value.
                if (_types != null && (!_types.Any(t => t.IsAssignableFrom(selectedObject.GetType()))))
                {
                    var message = new GH_RuntimeMessage("Object of type " + selectedObject.GetType().ToShortString() + " could not be converted to " + TypeName, GH_RuntimeMessageLevel.Error);
                    _promptMessages.Add(message);
                    Instances.DocumentEditor.SetStatusBarEvent(message);
                    return GH_GetterResult.success;
                }
            }
            value = new TeklaModelObjectGoo(selectedObject);
            Instances.DocumentEditor.SetStatusBarEvent(new GH_RuntimeMessage("The selected " + selectedObject.GetType().ToShortString() + " was referenced from Tekla Structures"));

            return GH_GetterResult.success;
        }

        /// <summary>
        /// Uses the same type-based narrowing of the picker mode, with the multi-object variants.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Goo<ModelObject>> values)
        {
            Picker.PickObjectsEnum pickObjectEnum = Picker.PickObjectsEnum.PICK_N_OBJECTS;

            if (_types != null)
            {
                var isPartsType = _types.All(t => typeof(Part).IsAssignableFrom(t));
                var isRebarsType = _types.All(t => typeof(Reinforcement).IsAssignableFrom(t));
                var isBoltsType = _types.All(t => typeof(BoltGroup).IsAssignableFrom(t));
                var isWeldsType = _types.All(t => typeof(BaseWeld).IsAssignableFrom(t));

                if (isPartsType)
                    pickObjectEnum = Picker.PickObjectsEnum.PICK_N_PARTS;
                else if (isRebarsType)
                    pickObjectEnum = Picker.PickObjectsEnum.PICK_N_REINFORCEMENTS;
                else if (isBoltsType)
                    pickObjectEnum = Picker.PickObjectsEnum.PICK_N_BOLTGROUPS;
                else if (isWeldsType)
                    pickObjectEnum = Picker.PickObjectsEnum.PICK_N_WELDS;
            }

            var selModelObjects = ModelInteractor.GetSelectedObjects(true);

            values = new List<GH_Goo<ModelObject>>();

            var selectedObjectsIDs = new HashSet<Identifier>();
            // If the matching selection has the same identifiers as the current references, in any
            // order, the user picks again instead of re-referencing the same set. For example,
            // referenced {A,B} with selection {B,A} opens the picker, while selection {A,B,C} is
            // used directly.
            var referencedObjectsIDs = new HashSet<Identifier>(GetReferencedModelObjects().Select(o => o.Identifier));

            foreach (ModelObject obj in selModelObjects)
            {
                if (_types == null || _types.Any(t => t.IsAssignableFrom(obj.GetType())))
                {
                    values.Add(new TeklaModelObjectGoo(obj));
                    selectedObjectsIDs.Add(obj.Identifier);
                }
            }

            // if there is nothing selected or selection has the same set of objects, we are picking from Tekla
            if (!values.Any() || selectedObjectsIDs.SetEquals(referencedObjectsIDs))
            {
                var newObjects = PickerHelper.GetModelObjectsFromTekla(this, pickObjectEnum);

                if (newObjects == null || !newObjects.Any())
                {
                    Instances.DocumentEditor.SetStatusBarEvent(new GH_RuntimeMessage("Picking interrupted"));
                    return GH_GetterResult.cancel;
                }

                // overwrite with newly picked objects
                values = new List<GH_Goo<ModelObject>>();
                foreach (ModelObject obj in newObjects)
                {
                    if (_types == null || _types.Any(t => t.IsAssignableFrom(obj.GetType())))
                        values.Add(new TeklaModelObjectGoo(obj));
                }
            }

            // When nothing matches, an error is queued and success is returned with an empty list.
            if (!values.Any())
            {
                var message = new GH_RuntimeMessage("No objects of type " + TypeName + " picked", GH_RuntimeMessageLevel.Error);
                _promptMessages.Add(message);
                Instances.DocumentEditor.SetStatusBarEvent(message);
                return GH_GetterResult.success;
            }

            // Appends "s" to the type name when more than one object was referenced.
            Instances.DocumentEditor.SetStatusBarEvent(new GH_RuntimeMessage(values.Count + " selected " + TypeName + (values.Count > 1 ? "s" : "") + " were referenced from Tekla Structures"));
            return GH_GetterResult.success;
        }


        #endregion

        #region Preview

        /// <summary>
        /// Passes the referenced objects to the asynchronous highlight call in ModelInteractor.
        /// </summary>
        public void HighlightObjects()
        {
            ModelInteractor.HighlightAsync(GetReferencedModelObjects());
        }
        /// <summary>
        /// Passing a null ArrayList to the highlight call is how the highlighting is removed.
        /// </summary>
        public void UnHighlightObjects()
        {
            ModelInteractor.HighlightAsync((ArrayList)null);
        }

        public BoundingBox ClippingBox
        {
            get
            {
                return new BoundingBox();
            }
        }

        public bool Hidden { get; set; }

        /// <summary>
        /// Always true, so Grasshopper asks this parameter to draw.
        /// </summary>
        public bool IsPreviewCapable
        {
            get
            {
                return true;
            }
        }

        // ---- cache build (runs once when dirty, not per frame) ----

        private void RebuildPreviewCache()
        {
            // The new cache is filled completely before it is assigned. If collecting throws, the
            // old cache stays in place and the dirty flag stays set, so the next frame tries
            // again.
            var cache = new PreviewGeometryCache();

            foreach (ModelObject mo in GetReferencedModelObjects())
                CollectPreviewGeometry(mo, cache);

            _previewCache = cache;
            _previewCacheDirty = false;
        }

        /// <summary>
        /// A BooleanPart is drawn through its operative part. Control objects, cut planes,
        /// fittings, chamfers, rebar sets and rebar modifiers are added as their own geometry
        /// first; other objects depend on PreviewStyle. Member axes are stored with thickness 2,
        /// while control geometry uses -1, which means default thickness.
        /// </summary>
        private void CollectPreviewGeometry(ModelObject mo, PreviewGeometryCache cache)
        {
            ModelObject moToDraw;
            if (mo is BooleanPart booPart)
                moToDraw = booPart.OperativePart;
            else
                moToDraw = mo;

            if (moToDraw is ControlPoint con)
            {
                cache.Points.Add(con.Point.GetRhinoPoint());
            }
            else if (moToDraw is ControlLine cLine)
            {
                var l = cLine.Line.GetRhinoLine();
                cache.Lines.Add(l);
                cache.LineThicknesses.Add(-1);
            }
            else if (moToDraw is ControlCircle cCircle)
            {
                cache.Circles.Add(cCircle.GetRhinoCircle());
            }
            else if (moToDraw is ControlArc cArc)
            {
                cache.Arcs.Add(cArc.Geometry.GetRhinoArc());
            }
            else if (moToDraw is ControlPolycurve cPoly)
            {
                cache.PolyCurves.Add(cPoly.Geometry.GetRhinoPolyCurve());
            }
            else if (moToDraw is ControlPlane cPlane)
            {
                cache.Planes.Add(cPlane.Plane.GetRhinoPlane());
            }
            else if (moToDraw is CutPlane cutPlane)
            {
                cache.Planes.Add(cutPlane.Plane.GetRhinoPlane());
            }
            else if (moToDraw is Fitting fitting)
            {
                cache.Planes.Add(fitting.Plane.GetRhinoPlane());
            }
            else if (moToDraw is EdgeChamfer chamfer)
            {
                cache.Lines.Add(new Line(chamfer.FirstEnd.GetRhinoPoint(), chamfer.SecondEnd.GetRhinoPoint()));
                cache.LineThicknesses.Add(-1);
            }
            else if (moToDraw is RebarSet rs)
            {
                // Each leg face contour and each guideline becomes one polyline with default
                // thickness.
                foreach (RebarLegFace rlf in rs.LegFaces)
                {
                    cache.Polylines.Add(rlf.Contour.GetRhinoPolyline());
                    cache.PolylineThicknesses.Add(-1);
                }
                
                foreach (RebarGuideline rgl in rs.Guidelines)
                {
                    cache.Polylines.Add(rgl.Curve.GetRhinoPolyline());
                    cache.PolylineThicknesses.Add(-1);
                }
            }
            else if (moToDraw is BaseRebarModifier hook)
            {
                cache.Polylines.Add(hook.Curve.GetRhinoPolyline());
                cache.PolylineThicknesses.Add(-1);
            }
            else if (PreviewStyle == PreviewStyleEnum.Shaded)
            {
                // Shaded and Wireframe both mesh the plane-cut solid; a null mesh is skipped, so
                // that object shows nothing.
                var mesh = GeometryTekla2Rhino.GetMesh(moToDraw, Tekla.Structures.Model.Solid.SolidCreationTypeEnum.PLANECUTTED);
                if (mesh != null)
                    cache.ShadedMeshes.Add(mesh);
            }
            else if (PreviewStyle == PreviewStyleEnum.Wireframe)
            {
                var mesh = GeometryTekla2Rhino.GetMesh(moToDraw, Tekla.Structures.Model.Solid.SolidCreationTypeEnum.PLANECUTTED);
                if (mesh != null)
                    cache.Meshes.Add(mesh);
            }
            else if (PreviewStyle == PreviewStyleEnum.Lines)
            {
                // Under Lines, beams, spiral beams and breps are drawn as a start-to-end line,
                // while polybeams, plates and surface treatments are drawn as contours. Any other
                // type contributes nothing.
                if (moToDraw is Beam beam)
                {
                    cache.Lines.Add(new Line(beam.StartPoint.GetRhinoPoint(), beam.EndPoint.GetRhinoPoint()));
                    cache.LineThicknesses.Add(2);
                }
                else if (moToDraw is PolyBeam polyBeam)
                {
                    cache.Polylines.Add(polyBeam.Contour.GetRhinoPolyline());
                    cache.PolylineThicknesses.Add(2);
                }
                else if (moToDraw is SpiralBeam spiralBeam)
                {
                    cache.Lines.Add(new Line(spiralBeam.StartPoint.GetRhinoPoint(), spiralBeam.EndPoint.GetRhinoPoint()));
                    cache.LineThicknesses.Add(2);
                }
                else if (moToDraw is ContourPlate plate)
                {
                    cache.Polygons.Add(plate.Contour.GetRhinoPolygonPoints().ToArray());
                }
                else if (moToDraw is Brep brep)
                {
                    cache.Lines.Add(new Line(brep.StartPoint.GetRhinoPoint(), brep.EndPoint.GetRhinoPoint()));
                    cache.LineThicknesses.Add(2);
                }
                else if (moToDraw is SurfaceTreatment stm)
                {
                    cache.Polygons.Add(stm.Polygon.GetRhinoPolygonPoints().ToArray());
                }
                else if (moToDraw is SurfaceObject surfaceObject)
                {
                    var mesh = surfaceObject.Polymesh.GetRhinoMesh();
                    if (mesh != null)
                        cache.Meshes.Add(mesh);
                }
            }
        }

        // ---- draw from cache (per frame, cheap) ----

        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            // When locked, hidden or set to None, nothing is drawn and the cache is not rebuilt.
            if (Locked || Hidden || PreviewStyle == PreviewStyleEnum.None)
                return;

            // The rebuild happens at most once after each change that marks the cache dirty, not
            // on every frame.
            if (_previewCacheDirty)
                RebuildPreviewCache();

            var cache = _previewCache;
            if (cache == null)
                return;

            // The wire colour follows whether the parameter is selected on the canvas.
            var wireColor = Attributes.Selected ? args.WireColour_Selected : args.WireColour;
            int wireThickness = args.DefaultCurveThickness;

            for (int i = 0; i < cache.Points.Count; i++)
                args.Display.DrawPoint(cache.Points[i], PointStyle.ActivePoint, 5, wireColor);

            for (int i = 0; i < cache.Lines.Count; i++)
            {
                // Negative stored values fall back to the viewport default. For example, a beam
                // axis draws at 2 while a ControlLine uses DefaultCurveThickness.
                int t = cache.LineThicknesses[i];
                args.Display.DrawLine(cache.Lines[i], wireColor, t < 0 ? wireThickness : t);
            }

            for (int i = 0; i < cache.Circles.Count; i++)
                args.Display.DrawCircle(cache.Circles[i], wireColor, wireThickness);

            for (int i = 0; i < cache.Arcs.Count; i++)
                args.Display.DrawArc(cache.Arcs[i], wireColor, wireThickness);

            for (int i = 0; i < cache.PolyCurves.Count; i++)
                args.Display.DrawCurve(cache.PolyCurves[i], wireColor, wireThickness);

            for (int i = 0; i < cache.Planes.Count; i++)
                GH_Plane.DrawPlane(args.Display, cache.Planes[i]);

            for (int i = 0; i < cache.Polylines.Count; i++)
            {
                int t = cache.PolylineThicknesses[i];
                args.Display.DrawPolyline(cache.Polylines[i], wireColor, t < 0 ? wireThickness : t);
            }

            for (int i = 0; i < cache.Polygons.Count; i++)
                args.Display.DrawPolygon(cache.Polygons[i], wireColor, false);

            // Shaded meshes are drawn in this wires pass with a 0.4-transparency material plus
            // their edges, because DrawViewportMeshes draws nothing.
            for (int i = 0; i < cache.ShadedMeshes.Count; i++)
            {
                args.Display.DrawMeshShaded(cache.ShadedMeshes[i], new DisplayMaterial(wireColor, 0.4));
                args.Display.DrawMeshWires(cache.ShadedMeshes[i], wireColor);
            }

            for (int i = 0; i < cache.Meshes.Count; i++)
                args.Display.DrawMeshWires(cache.Meshes[i], wireColor);
        }

        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }

        #endregion

        /// <summary>
        /// Places the parameter in the secondary section of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.ParamModelObject;
            }
        }
    }
}
