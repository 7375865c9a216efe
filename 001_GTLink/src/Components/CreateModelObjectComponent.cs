/*
 * Provides the shared base for Grasshopper components that create Tekla model objects: the
 * subclass turns its inputs into SolverInputs, and this class feeds each input to a Solver kept
 * per model object type and per iteration. Solving runs either inline or in the background. A
 * background run uses two passes: the first pass starts the work and shows a spinner, and when the
 * last running solver finishes, the component expires itself and its downstream objects and starts
 * a new document solution. In that second pass the solver is not run again; its VisibleObjects are
 * written to the output. Each component registers its ComponentSolverService with
 * SolverServiceTracker, and a RelationshipTracker links it to parent and child components. A
 * parent that is solving blocks this component's top-level solve, and this component cancels or
 * clears its children when it starts. Menu toggles for background running and deletion behaviour
 * are saved and loaded through Write and Read under the same keys.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using GTLink.Properties;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using System.Threading.Tasks;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using System.Threading;
using Task = System.Threading.Tasks.Task;
using Instances = Grasshopper.Instances;
using Object = System.Object;

namespace GTLink.Components
{
    /// <summary>
    /// Subclasses must implement GetSolverInput and add their parameters through
    /// RegisterModelObjectInputParam and RegisterModelObjectOutputParam (or the generic variant).
    /// The base RegisterInputParams and RegisterOutputParams overrides add nothing.
    /// </summary>
    public abstract class CreateModelObjectComponent : TeklaComponentBase
    {
        /// <summary>
        /// Parents are refreshed at the start of each top-level solve and children on the first
        /// solved input of iteration 0. Other components query IsSolving and
        /// DeleteOnInputModifications through this tracker.
        /// </summary>
        internal RelationshipTracker Relationships { get; private set; }
        /// <summary>
        /// Read by parent and child components to decide whether a top-level solve may proceed and
        /// whether a child must be cancelled.
        /// </summary>
        public bool IsSolving => _solverService.IsSolving;
        public bool IsSolvingAsync => _solverService.IsSolvingAsync;

        /// <summary>
        /// Accepted input types without BooleanPart. GetInputModelObjectGoos checks a boolean
        /// part's operative part against these types.
        /// </summary>
        private Type[] _modelObjectInputTypes;
        /// <summary>
        /// One solver list per model object type, indexed by DA.Iteration. Solvers are created on
        /// demand and kept across solves. Solvers past the last used iteration are reset and
        /// cleared in AfterSolveInstance instead of being removed.
        /// </summary>
        private Dictionary<Type, List<Solver>> _solvers = new Dictionary<Type, List<Solver>>();
        private SolverInputs _currentSolverInputs;
        /// <summary>
        /// Highest iteration that actually reached a solver in the current solve, per type. It is
        /// reset to -1 for every known type before the inputs run. Because it is written before a
        /// type is added to _solvers, every key in _solvers has an entry here.
        /// </summary>
        private Dictionary<Type, int> _lastIterationNumber = new Dictionary<Type, int>();
        /// <summary>
        /// Message to show again after a temporary "⭮ " status has been displayed.
        /// </summary>
        private string _currentMessage;
        /// <summary>
        /// Returns the inputs for this solve. A null result is treated as an empty
        /// SolverInputs(false, false). Per the comment in SolveInstance, it also resets results and
        /// removes highlights when the inputs are empty.
        /// </summary>
        protected abstract SolverInputs GetSolverInput(IGH_DataAccess DA);
        /// <summary>
        /// One-shot 100 ms timer shared by all instances of this component. Every temporary or
        /// restored message starts it so the canvas redraws shortly afterwards on the timer's
        /// thread.
        /// </summary>
        private static System.Timers.Timer _redrawCanvasTimer;
        /// <summary>
        /// One DataInfo (path and index) per output position, built by SetOutputStructure. It tells
        /// SolveInstance where each created object goes in the output tree.
        /// </summary>
        protected IList<DataInfo> _outputStructure;
        /// <summary>
        /// Per-type subsets of _outputStructure, created by AddOutputStructureFilter.
        /// </summary>
        protected Dictionary<Type, IList<DataInfo>> _outputStructures;

        /// <summary>
        /// Registered in SolverServiceTracker in the constructor and removed in
        /// RemovedFromDocument. It holds the started and finished state of this component's
        /// solvers.
        /// </summary>
        private ComponentSolverService _solverService;

        private bool _isBaking;
        /// <summary>
        /// True only while BakeToTekla runs. SolveInstance disables background solving while it is
        /// set.
        /// </summary>
        public bool IsBaking
        {
            get => _isBaking;
            private set
            {
                _isBaking = value;
            }
        }
        private TeklaModelObjectParam _modelObjectInputParam = null;
        private TeklaModelObjectParam _modelObjectOutputParam = null;
        /// <summary>
        /// Background two-pass solving, downstream-expiry suppression and output writing all apply
        /// only when an output parameter was registered.
        /// </summary>
        private bool HasModelObjectOutput => _modelObjectOutputParam != null;

        private bool _bakingEnabled = true;
        /// <summary>
        /// Controls whether the "Bake to Tekla" menu item is enabled.
        /// </summary>
        public bool BakingEnabled
        {
            get => _bakingEnabled;
            protected set
            {
                _bakingEnabled = value;
            }
        }

        private bool _async = true;
        /// <summary>
        /// User-toggled through the menu and saved in Write. It is ignored while baking, under
        /// ExternalTrigger, and inside a cluster.
        /// </summary>
        public bool Async
        {
            get => _async;
            protected set
            {
                _async = value;
            }
        }

        private bool _asyncEnabled = true;
        /// <summary>
        /// Only enables or disables the "run in background" menu item; the item still shows the
        /// current Async value.
        /// </summary>
        public bool AsyncEnabled
        {
            get => _asyncEnabled;
            protected set
            {
                _asyncEnabled = value;
            }
        }

        private bool _deleteIfInputIsEmpty = false;
        /// <summary>
        /// When true, empty main inputs delete previously created objects. When false, the objects
        /// and their GUIDs are kept and only a remark is shown.
        /// </summary>
        public bool DeleteIfInputIsEmpty
        {
            get => _deleteIfInputIsEmpty;
            protected set
            {
                _deleteIfInputIsEmpty = value;
            }
        }

        private bool _deleteIfInputIsEmptyVisible = true;
        /// <summary>
        /// Shows the menu toggle and also selects the message shown on empty input: a detailed
        /// Blank message when visible, a short Remark otherwise.
        /// </summary>
        public bool DeleteIfInputIsEmptyVisible
        {
            get => _deleteIfInputIsEmptyVisible;
            protected set
            {
                _deleteIfInputIsEmptyVisible = value;
            }
        }

        private bool _deleteOnInputModifications = false;
        /// <summary>
        /// When true, this component's objects are deleted on bad or absent inputs. A parent also
        /// deletes them through its first-iteration callback.
        /// </summary>
        public bool DeleteOnInputModifications
        {
            get => _deleteOnInputModifications;
            protected set
            {
                _deleteOnInputModifications = value;
            }
        }

        private bool _deleteOnInputModificationsVisible = false;
        public bool DeleteOnInputModificationsVisible
        {
            get => _deleteOnInputModificationsVisible;
            protected set
            {
                _deleteOnInputModificationsVisible = value;
            }
        }

        /// <summary>
        /// Set by TSPluginGuid. It forces synchronous solving, always passes expiry to
        /// base.ExpireDownStreamObjects, and suppresses status callbacks and the "Completed"
        /// status-bar message.
        /// </summary>
        public bool ExternalTrigger { get; set; } = false;
        public string ExternalTriggerInstanceGuid { get; set; } = null;
        /// <summary>
        /// Forwarded to every solver before solving, except on CreateAssemblyBaseComponent
        /// instances, which always get false.
        /// </summary>
        public bool NoGuidMapping { get; set; } = false;
        private bool _noCommits = false;
        /// <summary>
        /// The setter also pushes the value to ModelInteractor.PreventCommits, so assigning it
        /// affects more than this component's field.
        /// </summary>
        public bool NoCommits 
        { 
            get => _noCommits;
            set
            {
                ModelInteractor.PreventCommits = value;
                _noCommits = value;
            }
        }

        /// <summary>
        /// A non-blank value turns on ExternalTrigger, NoGuidMapping, NoCommits and
        /// ModelInteractor.PreventHighlights together. Null or whitespace turns all four off. The
        /// getter simply returns ExternalTriggerInstanceGuid.
        /// </summary>
        public string TSPluginGuid
        { 
            get => ExternalTriggerInstanceGuid;
            set
            {
                ExternalTriggerInstanceGuid = value;
                var isTSPluginID = !string.IsNullOrWhiteSpace(value);
                ExternalTrigger = isTSPluginID;
                NoGuidMapping = isTSPluginID;
                NoCommits = isTSPluginID;
                ModelInteractor.PreventHighlights = isTSPluginID;
            } 
        }


        /// <summary>
        /// Runs once per type before the first instance is created, so a single redraw timer serves
        /// all instances. With AutoReset false, each Start yields one Elapsed callback.
        /// </summary>
        static CreateModelObjectComponent()
        {
            if (_redrawCanvasTimer == null)
            {
                _redrawCanvasTimer = new System.Timers.Timer
                {
                    Interval = 100,
                    AutoReset = false,
                };
                _redrawCanvasTimer.Elapsed += (object source, ElapsedEventArgs e) => Instances.RedrawCanvas();
            }
        }
        /// <summary>
        /// Registers the solver service right away, so TriggerNewSolution can see this component as
        /// soon as it exists. Assigning NoCommits through its setter also resets
        /// ModelInteractor.PreventCommits to false on every construction.
        /// </summary>
        protected CreateModelObjectComponent(GH_InstanceDescription info) : base(info)
        {
            Relationships = new RelationshipTracker(this);
            _solverService = new ComponentSolverService(this);
            SolverServiceTracker.AddSolverService(_solverService);

            _bakingEnabled = true;
            _async = true;
            _asyncEnabled = true;
            _deleteIfInputIsEmpty = false;
            _deleteIfInputIsEmptyVisible = true;
            _deleteOnInputModifications = false;
            _deleteOnInputModificationsVisible = false;
            ExternalTrigger = false;
            ExternalTriggerInstanceGuid = null;
            NoGuidMapping = false;
            NoCommits = false;
        }
        /// <summary>
        /// Unregisters the service before base removal, so tracker-wide checks such as
        /// TriggerNewSolution stop seeing this component's solvers.
        /// </summary>
        public override void RemovedFromDocument(GH_Document document)
        {
            SolverServiceTracker.RemoveSolverService(_solverService);

            base.RemovedFromDocument(document);
        }
        public override void CreateAttributes()
        {
            m_attributes = new CreateModelObjectComponentAttributes(this);
        }

        /// <summary>
        /// The delete item's text comes from the output parameter name; for example, an output
        /// named "Beam" gives "Delete beams in Tekla". The two deletion toggles are added only when
        /// their Visible flags are set.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.RegenerateObjects.Name, RegenerateObjectsMenuItem_Clicked, Resources.Menu_Refresh).ToolTipText = ParamInfos.RegenerateObjects.Description;
            GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.ZoomToTeklaObjects.Name, ZoomMenuItem_Clicked, Resources.Menu_ZoomIn).ToolTipText = ParamInfos.ZoomToTeklaObjects.Description;
            GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.BakeToTekla.Name, BakeMenuItem_Clicked, _bakingEnabled).ToolTipText = ParamInfos.BakeToTekla.Description;
            AppendAdditionalBakingMenuItems(menu);
            GH_DocumentObject.Menu_AppendItem(menu, _modelObjectOutputParam != null ? "Delete " + _modelObjectOutputParam.Name.ToLowerInvariant() + "s in Tekla" : ParamInfos.DeleteTeklaObjects.Name, DeleteMenuItem_Clicked).ToolTipText = ParamInfos.DeleteTeklaObjects.Description;
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.RunInBackground.Name, AsyncMenuItem_Clicked, _asyncEnabled, _async).ToolTipText = ParamInfos.RunInBackground.Description;
            if (_deleteIfInputIsEmptyVisible)
                GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.DeleteIfInputIsEmpty.Name, DeleteIfInputIsEmptyMenuItem_Clicked, true, _deleteIfInputIsEmpty).ToolTipText = ParamInfos.DeleteIfInputIsEmpty.Description;
            if (_deleteOnInputModificationsVisible)
                GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.DeleteOnInputModifications.Name, DeleteOnInputModificationsMenuItem_Clicked, true, _deleteOnInputModifications).ToolTipText = ParamInfos.DeleteOnInputModifications.Description;
            base.AppendAdditionalComponentMenuItems(menu);
        }
        /// <summary>
        /// Hook placed directly after the Bake item so subclasses can add related baking options
        /// there.
        /// </summary>
        protected virtual void AppendAdditionalBakingMenuItems(ToolStripDropDown menu) { }

        private void RegenerateObjectsMenuItem_Clicked(Object sender, EventArgs e)
        {
            RegenerateObjects();
        }
        /// <summary>
        /// Clears every solver's cache in the background and then expires the component, so the
        /// next solve regenerates the objects.
        /// </summary>
        public void RegenerateObjects()
        {
            ClearObjectCache();
            ExpireSolution(true);
        }
        private void ZoomMenuItem_Clicked(object sender, EventArgs e)
        {
            ZoomToTeklaObjects();
        }
        /// <summary>
        /// HighlightObjects is called first because the script then runs Tekla's zoom-to-selected
        /// command. Any failure to connect or run the script is ignored.
        /// </summary>
        public void ZoomToTeklaObjects()
        {
            HighlightObjects();
            try
            {
                Tekla.Structures.TeklaStructures.Connect();
                Tekla.Structures.TeklaStructures.ExecuteScript("akit.Callback(\"acmdZoomToSelected\", \"\", \"main_frame\");");
            }
            catch 
            {
            }
        }
        private void BakeMenuItem_Clicked(object sender, EventArgs e)
        {
            BakeToTekla();
        }
        /// <summary>
        /// IsBaking is set around the loop so that SolveInstance sees it and solves synchronously.
        /// DoBeforeBaking runs once, then Bake runs on every solver of every type and iteration.
        /// </summary>
        public void BakeToTekla()
        {
            IsBaking = true;
            DoBeforeBaking();
            foreach (var solver in _solvers.SelectMany(s => s.Value))
                solver.Bake();
            IsBaking = false;
        }
        protected virtual void DoBeforeBaking() { }
        /// <summary>
        /// Deletes synchronously and clears the output, which also expires downstream components.
        /// </summary>
        private void DeleteMenuItem_Clicked(object sender, EventArgs e)
        {
            bool clearOutput = true;
            bool async = false;
            DeleteObjects(async, clearOutput);
        }
        /// <summary>
        /// The undo event is recorded before the toggle so that undo restores the previous value.
        /// ExpireSolution(true) then re-solves with the new setting.
        /// </summary>
        private void AsyncMenuItem_Clicked(object sender, EventArgs e)
        {
            RecordUndoEvent(ParamInfos.RunInBackground.Name + " Changed");
            _async = !_async;
            ExpireSolution(true);
        }
        /// <summary>
        /// Uses SaveName for both the undo label and the serialization key, whereas the other two
        /// toggles use Name. Write and Read must keep using the same key for each flag.
        /// </summary>
        private void DeleteIfInputIsEmptyMenuItem_Clicked(object sender, EventArgs e)
        {
            RecordUndoEvent(ParamInfos.DeleteIfInputIsEmpty.SaveName + " Changed");
            _deleteIfInputIsEmpty = !_deleteIfInputIsEmpty;
            ExpireSolution(true);
        }
        private void DeleteOnInputModificationsMenuItem_Clicked(object sender, EventArgs e)
        {
            RecordUndoEvent(ParamInfos.DeleteOnInputModifications.Name + " Changed");
            _deleteOnInputModifications = !_deleteOnInputModifications;
            ExpireSolution(true);
        }
        /// <summary>
        /// Saves only the three user toggles. AsyncEnabled and the Visible flags come from the
        /// subclass and are not stored.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean(ParamInfos.RunInBackground.Name, _async);
            writer.SetBoolean(ParamInfos.DeleteIfInputIsEmpty.SaveName, _deleteIfInputIsEmpty);
            writer.SetBoolean(ParamInfos.DeleteOnInputModifications.Name, _deleteOnInputModifications);
            return base.Write(writer);
        }
        /// <summary>
        /// TryGetBoolean leaves a field unchanged when its key is missing, so files without these
        /// entries keep the constructor defaults.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            reader.TryGetBoolean(ParamInfos.RunInBackground.Name, ref _async);
            reader.TryGetBoolean(ParamInfos.DeleteIfInputIsEmpty.SaveName, ref _deleteIfInputIsEmpty);
            reader.TryGetBoolean(ParamInfos.DeleteOnInputModifications.Name, ref _deleteOnInputModifications);
            return base.Read(reader);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }
        /// <summary>
        /// A null or empty types array falls back to ModelObject. BooleanPart is appended only to
        /// the parameter's accepted types, not to _modelObjectInputTypes. For example, {Beam} makes
        /// the parameter accept Beam and BooleanPart, while the unwrap check compares against Beam
        /// alone.
        /// </summary>
        protected virtual void RegisterModelObjectInputParam(GH_InputParamManager pManager, GH_InstanceDescription modelObjectDescription, GH_ParamAccess paramAccess = GH_ParamAccess.list, params Type[] types)
        {
            if (types == null || !types.Any())
            {
                types = new Type[] { typeof(ModelObject) };
            }
            _modelObjectInputTypes = types;

            types = types.Concat(new[] { typeof(BooleanPart) }).ToArray();

            _modelObjectInputParam = new TeklaModelObjectParam(modelObjectDescription, paramAccess, types);
            pManager.AddParameter(_modelObjectInputParam);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }
        /// <summary>
        /// Adds the TeklaModelObjectParam itself, so the later IndexOfOutputParam lookup by its
        /// name finds this parameter.
        /// </summary>
        protected virtual void RegisterModelObjectOutputParam(GH_OutputParamManager pManager, GH_InstanceDescription modelObjectDescription)
        {
            bool isOutput = true;
            _modelObjectOutputParam = new TeklaModelObjectParam(modelObjectDescription, GH_ParamAccess.list, isOutput);
            pManager.AddParameter(_modelObjectOutputParam);
        }
        /// <summary>
        /// The TeklaModelObjectParam is only kept as _modelObjectOutputParam; a generic parameter
        /// with the same name is what gets added. Output writing still works because the index is
        /// looked up by name.
        /// </summary>
        protected virtual void RegisterGenericModelObjectOutputParam(GH_OutputParamManager pManager, GH_InstanceDescription modelObjectDescription)
        {
            bool isOutput = true;
            _modelObjectOutputParam = new TeklaModelObjectParam(modelObjectDescription, GH_ParamAccess.list, isOutput);
            pManager.AddGenericParameter(modelObjectDescription.Name, modelObjectDescription.NickName, modelObjectDescription.Description, GH_ParamAccess.list);
        }

        /// <summary>
        /// The other cases (synchronous solving, no output, external trigger, inside a cluster) use
        /// normal expiry. For background solves, downstream objects are expired explicitly when the
        /// last solver finishes or when objects are deleted with clearOutput.
        /// </summary>
        protected override void ExpireDownStreamObjects()
        {
            GH_Document doc = OnPingDocument();

            // Override behaviour to not expire downstream modelobject outputs
            // if Async=true to prevent component from being solved again
            // by the downstream component
            if (!_async 
                || !HasModelObjectOutput 
                || ExternalTrigger 
                || (doc != null && doc.Owner is GH_Cluster))
            {
                base.ExpireDownStreamObjects();
            }
        }
        /// <summary>
        /// Returns null if there is no input parameter or the tree cannot be read. BooleanPart
        /// items are replaced in place with a goo of their operative part. A single operative part
        /// of an unaccepted type adds an error and discards the whole tree by returning null. Null
        /// items are skipped by the null-conditional access.
        /// </summary>
        protected GH_Structure<GH_Goo<ModelObject>> GetInputModelObjectGoos(IGH_DataAccess DA)
        {
            if (_modelObjectInputParam == null)
                return null;

            GH_Structure<GH_Goo<ModelObject>> input = null;
            if (!DA.GetDataTree(_modelObjectInputParam.Name, out input))
                return null;

            if (_modelObjectInputTypes != null && _modelObjectInputTypes.Any())
            {
                foreach (List<GH_Goo<ModelObject>> branch in input.Branches)
                {
                    for (int i = 0; i < branch.Count; i++)
                    {
                        if (branch[i]?.Value is BooleanPart bool_part)
                        {
                            if (_modelObjectInputTypes.Any(t => t.IsAssignableFrom(bool_part.OperativePart.GetType()))) 
                            {
                                // input is a boolean part for which operative part is one of the desired types so that
                                // the solvers don't need to account for booleans
                                branch[i] = new TeklaModelObjectGoo(bool_part.OperativePart);
                            } 
                            else
                            {
                                // Builds the list of accepted type names joined by " or ", for
                                // example "Beam or ContourPlate".
                                var typestring = _modelObjectInputTypes != null ? String.Join(" or ", _modelObjectInputTypes.Select(t => t.ToShortString())) : "";
                                var errorString = $"The Boolean Part is of type {bool_part.OperativePart.GetType()} which cannot be converted to {typestring}";
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, errorString);
                                return null;
                            }
                        }
                    }
                }
            }
            
            
            return input;
        }
        /// <summary>
        /// Unlike GetInputModelObjectGoos, this returns items as they arrived, without unwrapping
        /// BooleanPart values.
        /// </summary>
        protected List<GH_Goo<ModelObject>> GetInputModelObjectGooList(IGH_DataAccess DA)
        {
            if (_modelObjectInputParam == null)
                return null;

            var ghTypes = new List<GH_Goo<ModelObject>>();
            if (!DA.GetDataList(_modelObjectInputParam.Name, ghTypes))
                return null;

            return ghTypes;
        }

        /// <summary>
        /// Saves Message only when it is not a temporary "⭮ " status, so restoring never brings
        /// back a stale status. A null Message is stored as null.
        /// </summary>
        private void StoreCurrentMessage()
        {
            _currentMessage = !(Message?.StartsWith("⭮ ") ?? false) ? Message : _currentMessage;
        }
        /// <summary>
        /// The "⭮ " prefix marks the message as temporary for StoreCurrentMessage.
        /// </summary>
        private void SetTempMessage(string message)
        {
            Message = "⭮ " + message;
            _redrawCanvasTimer.Start();
        }
        private void RestoreMessage()
        {
            Message = _currentMessage;
            _redrawCanvasTimer.Start();
        }
        /// <summary>
        /// Returns at once when Tekla is not connected. A nested call made while this component is
        /// already solving skips the message save and the parent check. SolvingStarted and
        /// SolvingFinished are paired through try/finally, so every return inside still marks the
        /// solve as finished.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool tskitOpen = IsConnectedToTekla(true);
            if (!tskitOpen)
            {
                return;
            }

            var topSolve = !IsSolving;

            _solverService.SolvingStarted();
            try
            {
                if (topSolve)
                {
                    StoreCurrentMessage();
                    Relationships.UpdateParents();
                    if (Relationships.ParentModelObjectComponents.Any(p => p.IsSolving))
                    {
                        // no topSolve allowed while a parent is solving
                        return;
                    }
                }

                // An empty input either deletes objects or just warns. In the warning case the
                // inputs are set to null, so the check below treats them as no inputs and returns
                // early.
                _currentSolverInputs = GetSolverInput(DA);
                if (_currentSolverInputs != null && _currentSolverInputs.EmptyInputs)
                {
                    // resetting solveresults and deleting highlights is done in GetSolverInput
                    if (DeleteIfInputIsEmpty)
                    {
                        if (DeleteIfInputIsEmptyVisible)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, $"Main input(s) are empty. Any previously generated objects were deleted from the Tekla model.\n" +
                                                                 $"    > To preserve generated objects and their GUIDs when the input is empty, right-click this component and set '{ParamInfos.DeleteIfInputIsEmpty.Name}' to 'false'.");
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, $"Main input(s) are empty.");
                        DeleteObjects(true);
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, $"Main input(s) are empty or not connected to anything.\n" +
                                                              $"    > To remove any objects previously generated by this component from the Tekla model when the input is empty, right-click this component and set '{ParamInfos.DeleteIfInputIsEmpty.Name}' to 'true'. Note that this means objects will get new GUIDs whenever they are regenerated.");
                        _currentSolverInputs = null;
                    }
                }
                // A null result is replaced with an empty SolverInputs, and null entries are
                // removed before counting.
                _currentSolverInputs = _currentSolverInputs ?? new SolverInputs(false, false);
                _currentSolverInputs.RemoveNulls();

                // On no inputs or bad inputs, icon and nickname are reset. Every solver goes back
                // to the first pass and is marked finished, so none stays counted as running.
                if (!_currentSolverInputs.Any() || _currentSolverInputs.BadInputs)
                {
                    if (DeleteOnInputModifications) DeleteObjects();
                    SetIconOverride(Icon);
                    SetIdleNickname();
                    DestroyIconCache();

                    foreach (var solver in _solvers.SelectMany(s => s.Value))
                    {
                        solver.PassNumber = Solver.PassNumberEnum.First;
                        _solverService.IterationSolverFinished(solver);
                    }

                    return;
                }
                
                // Reset before solving so that, for example, a type with 3 solvers that is not
                // used in this solve gets all 3 cleaned up in AfterSolveInstance.
                foreach (var pair in _solvers)
                {
                    _lastIterationNumber[pair.Key] = -1;
                }
                GH_Structure<TeklaModelObjectGoo> output = new GH_Structure<TeklaModelObjectGoo>();
                // Becomes false only after an input actually reaches a solver. Child cancellation
                // and the deletion callback therefore attach to the first input that really solves
                // in iteration 0.
                var isFirstSolverInput = true;
                foreach (var solverInput in _currentSolverInputs)
                {
                    if (SolveInstance(DA, solverInput, isFirstSolverInput, ref output))
                        isFirstSolverInput = false;
                }
                // The tree collected across all inputs is written in a single call to the output
                // parameter.
                if (HasModelObjectOutput)
                {
                    int outIndex = Params.IndexOfOutputParam(_modelObjectOutputParam.Name);
                    DA.SetDataTree(outIndex, output);
                }
            }
            finally 
            {
                _solverService.SolvingFinished();
            }


        }
        /// <summary>
        /// Returns false for a null input or a skipped solver, and true once a solver has run,
        /// started in the background, or delivered second-pass output. The file name is the type's
        /// full name, the instance GUID, then "_" plus the iteration when it is above 0, then the
        /// external trigger GUID. For example, Beam at iteration 2 gives
        /// "Tekla.Structures.Model.Beam_&lt;guid&gt;_2".
        /// </summary>
        private bool SolveInstance(IGH_DataAccess DA, ISolverInput solverInput, bool isFirstSolverInput, ref GH_Structure<TeklaModelObjectGoo> output)
        {
            string debugId = null;

            if (solverInput == null)
                return false;

            var document = OnPingDocument();
            var editor = Instances.DocumentEditor;
            var type = solverInput.GetModelObjectType();
            var iterationNumber = DA.Iteration;
            var iterationSuffix = "_" + InstanceGuid.ToString();
            var inputObjectHash = iterationNumber > 0 ? "_" + iterationNumber.ToString() : "";
            var externalTriggerInstanceGuidSuffix = !string.IsNullOrWhiteSpace(ExternalTriggerInstanceGuid) ? "_" + ExternalTriggerInstanceGuid : "";
            var uniqueFileName = type + iterationSuffix + inputObjectHash + externalTriggerInstanceGuidSuffix;
            // Inside a cluster, a cluster hash is inserted before the iteration part, and an
            // existing file under the plain name is renamed to the cluster name first.
            if (document.Owner is GH_Cluster parentCluster)
            {
                var clusterHash = "_" + GuidHandler.GetHash(parentCluster.InstanceGuid, 22);
                var uniqueClusterFileName = type + iterationSuffix + clusterHash + inputObjectHash + externalTriggerInstanceGuidSuffix;
                if(FileHandler.FileExists(uniqueFileName))
                    FileHandler.RenameFile(uniqueFileName, uniqueClusterFileName, false);
                uniqueFileName = uniqueClusterFileName;
            }

            // Written before the solver list may be created, so AfterSolveInstance always finds a
            // value for every type in _solvers.
            _lastIterationNumber[type] = iterationNumber;

            while (!_solvers.ContainsKey(type))
                _solvers.Add(type, new List<Solver>());

            // Creates solvers until index iterationNumber exists; for example, iteration 3 with
            // one existing solver creates indices 1, 2 and 3. Under ExternalTrigger, no status
            // callback is passed. Otherwise status text goes to the temporary message and, through
            // editor.Invoke on the UI thread, to the status bar.
            while (_solvers[type].Count <= iterationNumber)
            {
                var solverKey = InstanceGuid.ToString() + "_" + type + "_" + iterationNumber;
                var solver = new Solver(solverKey, ExternalTrigger ? null : status =>
                {
                    SetTempMessage(status);
                    editor.Invoke(new System.Action(() =>
                    editor.SetStatusBarEvent(new GH_RuntimeMessage(status, GH_RuntimeMessageLevel.Blank))
                    ));
                }, this);
                _solverService.AddSolver(solver);
                _solvers[type].Add(solver);
            }
            var thisSolver = _solvers[type][iterationNumber];

            if (thisSolver.PassNumber == Solver.PassNumberEnum.First 
                && thisSolver.VisibleObjects.Count == 0 
                && solverInput.Count == 0 
                && !(solverInput.ModelObjects != null && solverInput.ModelObjects.Any()))
            {
                // e.g. allSelected doesn't have anything selected so has no inputs that change -> does not causes a new solve
                // skip the solver before setting output dependent on the disposed modelobject
                return false;
            }

            // Copied on every call so that changes made through TSPluginGuid reach solvers created
            // earlier.
            thisSolver.NoGuidMapping = NoGuidMapping && !(this is CreateAssemblyBaseComponent);
            thisSolver.NoCommits = NoCommits;
            thisSolver.ExternalTrigger = ExternalTrigger;

            // Each path below either calls IterationSolverFinished or leaves it to the background
            // callbacks. A background first pass with output returns without finishing here.
            _solverService.IterationSolverStarted(thisSolver);
            try
            {
                // Background solving needs Async on and is off while baking, under an external
                // trigger, or inside a cluster.
                bool solveAsync = _async && !_isBaking && !ExternalTrigger && !(document.Owner is GH_Cluster);

                Action solveCallback = null;
                // Only the first solved input of iteration 0 refreshes children and cancels any
                // that are solving. That cancellation waits for their background work to stop. The
                // callback then locks and synchronously deletes the objects of children that use
                // DeleteOnInputModifications.
                if (iterationNumber == 0 && isFirstSolverInput)
                {
                    Relationships.UpdateChildren();
                    foreach (var child in Relationships.ChildModelObjectComponents)
                    {
                        if (child.IsSolving)
                        {
                            child.CancelSolving();
                        }
                    }

                    solveCallback = () =>
                    {
                        foreach (var child in Relationships.ChildModelObjectComponents.ToArray())
                        {
                            if (child.DeleteOnInputModifications)
                            {
                                child.SetSolverLocks(this);// Locking prevents child solvers from affecting this solver
                                child.DeleteObjects(false);
                            }
                        }
                    };
                }

                if (!solveAsync)
                {
                    thisSolver.Solve(solverInput, solveCallback, uniqueFileName);
                }
                else if (solveAsync && thisSolver.PassNumber == Solver.PassNumberEnum.First)
                {
                    SetTempMessage("Waiting to compute...");
                    _solverService.AsyncIterationSolvingStarted(thisSolver);

                    Action onObjectsDeletedCallback = null;
                    Action solvedTempCallback = null;
                    if (HasModelObjectOutput)
                    {
                        // Runs under SolverFinishedLock so that exactly one finishing solver sees
                        // no others running. That solver moves the other solvers of this type to
                        // the second pass, then on the UI thread expires downstream objects and
                        // itself and asks for a new solution.
                        onObjectsDeletedCallback = () =>
                        {
                            lock (Locks.SolverFinishedLock)
                            {
                                _solverService.AsyncIterationSolvingFinished(thisSolver);
                                thisSolver.AwaitsSecondPass = true;

                                if (!_solverService.OtherSolversRunning(thisSolver))
                                {
                                    // If this was the last solver to finish call document.NewSolution()
                                    foreach (var solver in _solvers[type])
                                    {
                                        if (solver != thisSolver)
                                            solver.PassNumber = Solver.PassNumberEnum.Second;
                                    }
                                    editor.Invoke(new System.Action(() =>
                                    {
                                        base.ExpireDownStreamObjects();
                                        ExpireSolution(false);
                                        TriggerNewSolution(debugId);
                                    }));
                                }
                                else
                                {
                                    // There are still other solvers running so don't
                                    // call document.NewSolution() from every async thread
                                    _solverService.IterationSolverFinished(thisSolver);
                                }
                            }
                        };

                        // Only marks this iteration finished, without triggering a new solution.
                        solvedTempCallback = () => {
                            _solverService.IterationSolverFinished(thisSolver);
                        };
                    }
                    // Marshalled to the UI thread. It shows the error, resets the solver to the
                    // first pass, and still triggers a new solution so waiting solvers are not
                    // left pending.
                    Action<Exception> exceptionCallback = (e) => editor.Invoke(new System.Action(() =>
                    {
                        ClearRuntimeMessages();
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.GetType() + ": " + e.Message);
                        thisSolver.PassNumber = Solver.PassNumberEnum.First;
                        _solverService.IterationSolverFinished(thisSolver);
                        TriggerNewSolution(debugId);
                    }));
                    thisSolver.SolveAsync(
                        solverInput,
                        solveCallback,
                        onObjectsDeletedCallback,
                        solvedTempCallback, 
                        exceptionCallback, 
                        uniqueFileName
                    );
                }

                // With an output structure, object i goes to the path and index of entry i.
                // ElementAtOrLast sends extra objects to the last entry; for example, with 2
                // entries and 3 objects the third reuses entry 2. Without a structure, objects are
                // appended at this iteration's target path.
                if (HasModelObjectOutput)
                {
                    output = output ?? new GH_Structure<TeklaModelObjectGoo>();
                    var ghObjects = thisSolver.VisibleObjects.Select(o => new TeklaModelObjectGoo(o)).ToList();
                    var outputStructure = GetOutputStructure(type);
                    if (outputStructure != null)
                    {
                        for (int i = 0; i < ghObjects.Count; i++)
                        {
                            var o = ghObjects[i];
                            var d = outputStructure.ElementAtOrLast(i);
                            output.Insert(o, d.Path, d.Index);
                        }
                    }
                    else
                    {
                        var paramIndex = Params.IndexOfOutputParam(_modelObjectOutputParam.Name);
                        var parameterTargetPath = DA.ParameterTargetPath(paramIndex);
                        output.AppendRange(ghObjects, parameterTargetPath);
                    }
                }

                // A background first pass shows the spinner, appends " ⭮" to the nickname and
                // returns. The solver stays marked as running until its callbacks fire.
                if (solveAsync && thisSolver.PassNumber == Solver.PassNumberEnum.First && HasModelObjectOutput)
                {
                    SetIconOverride(Resources.Spinner);
                    SetSolvingNickname();
                    DestroyIconCache();

                    AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Creating objects in Tekla Structures...");

                    // Don't set output here because objects not made yet
                    return true;
                }
                SetIconOverride(Icon);
                SetIdleNickname();
                DestroyIconCache();
                if (!ExternalTrigger)
                {
                    // Runs on a pool thread. After 150 ms it restores the saved message and posts
                    // "Completed" to the status bar through editor.Invoke.
                    Task.Run(() =>
                    {
                        Thread.Sleep(150);
                        RestoreMessage();
                        editor.Invoke(new System.Action(() =>
                            editor.SetStatusBarEvent(new GH_RuntimeMessage("Completed", GH_RuntimeMessageLevel.Blank))
                            ));
                    });
                }

                // reset from SecondPass to First
                thisSolver.PassNumber = Solver.PassNumberEnum.First;
                _solverService.IterationSolverFinished(thisSolver);
            }
            catch
            {
                // Resets the solver and marks it finished before rethrowing, so a failed iteration
                // is not left counted as running.
                thisSolver.PassNumber = Solver.PassNumberEnum.First;
                _solverService.IterationSolverFinished(thisSolver);
                throw;
            }

            return true;
        }
        /// <summary>
        /// Trims existing spaces and ⭮ marks first, so "Beam ⭮" stays "Beam ⭮" instead of gaining a
        /// second mark.
        /// </summary>
        private void SetSolvingNickname()
        {
            NickName = NickName.TrimEnd(' ', '⭮') + " ⭮";
        }
        private void SetIdleNickname()
        {
            NickName = NickName.TrimEnd(' ', '⭮');
        }

        /// <summary>
        /// manyToOne gives one DataInfo at index 0 per non-empty branch. Otherwise there is one
        /// entry per item, holding its index within the branch. For example, branch {0} with 2
        /// items plus an empty branch {1} gives [({0},0)] for manyToOne, and [({0},0),({0},1)]
        /// otherwise.
        /// </summary>
        internal void SetOutputStructure(IGH_Structure structure, bool manyToOne = false, bool oneToMany = false)
        {
            if (manyToOne)
            {
                _outputStructure = structure.Paths.Where(p => structure.get_Branch(p).Count > 0).Select(r => new DataInfo(r, 0)).ToList();
            }
            else if (oneToMany)
            {
                _outputStructure = structure.Paths.SelectMany(p => Enumerable.Repeat(p, structure.get_Branch(p).Count).Select((r, i) => new DataInfo(r, i))).ToList();
            }
            else
            {
                _outputStructure = structure.Paths.SelectMany(p => Enumerable.Repeat(p, structure.get_Branch(p).Count).Select((r, i) => new DataInfo(r, i))).ToList();
            }
        }
        internal void SetOutputStructure(IList structure, bool manyToOne = false) { }
        /// <summary>
        /// Keeps the entries of _outputStructure at the given positions; for example, {0,2} keeps
        /// the first and third. It does nothing if SetOutputStructure has not run, and a later
        /// SetOutputStructure does not rebuild existing filters.
        /// </summary>
        internal void AddOutputStructureFilter(Type outputObjectType, IEnumerable<int> indexes)
        {
            if (_outputStructure != null)
            {
                _outputStructures = _outputStructures ?? new Dictionary<Type, IList<DataInfo>>();
                _outputStructures[outputObjectType] = _outputStructure.Where((p, i) => indexes.Contains(i)).ToList();
            }
        }
        /// <summary>
        /// Prefers the filter for the given type and falls back to the general structure. When both
        /// are absent, SolveInstance appends to the parameter's target path instead.
        /// </summary>
        internal IList<DataInfo> GetOutputStructure(Type type = null)
        {
            if (_outputStructures != null && type != null && _outputStructures.ContainsKey(type))
                return _outputStructures[type];
            return _outputStructure;
        }

        protected override void BeforeSolveInstance() 
        {
            base.BeforeSolveInstance();
        }
        /// <summary>
        /// Solvers past the last iteration used for their type are reset, marked finished, and have
        /// their objects cleared in the background. For example, with 4 solvers and last iteration
        /// 1, indices 2 and 3 are cleaned up; with -1, all of them are.
        /// </summary>
        protected override void AfterSolveInstance()
        {
            foreach (var pair in _solvers)
            {
                var runNumber = _lastIterationNumber[pair.Key];
                var skipped = pair.Value.Skip(runNumber + 1);
                foreach (var unusedSolver in skipped)
                {
                    // means AfterSolveInstance() was called without AsyncIterationSolvingFinished() or IterationSolverFinished() for the solver
                    unusedSolver.PassNumber = Solver.PassNumberEnum.First;
                    _solverService.IterationSolverFinished(unusedSolver);
                    if (unusedSolver.VisibleObjects.Count > 0)
                        unusedSolver.ClearObjectCache(true, true);
                }
            }
            base.AfterSolveInstance();
        }

        /// <summary>
        /// Proceeds only when, per the tracker, no background solvers are running outside this
        /// component's children. It then moves every registered solver waiting for a second pass,
        /// across all components, to the second pass. NewSolution(false) starts a solution without
        /// expiring every object.
        /// </summary>
        public void TriggerNewSolution(string debugId = null)
        {
            // To be called from async Tasks thread
            // Prevents conflicting solutions
            if (!SolverServiceTracker.AsyncSolversAreRunningExceptChildren(this))
            {
                foreach (var solver in SolverServiceTracker.ComponentSolverServices.SelectMany(c => c.AllSolvers).Where(s => s.AwaitsSecondPass))
                {
                    solver.AwaitsSecondPass = false;
                    solver.PassNumber = Solver.PassNumberEnum.Second;
                }
                Instances.ActiveCanvas.Document.NewSolution(false);
            }
        }
        /// <summary>
        /// Cancels every solver without removing objects and marks its background work finished.
        /// The calling thread then blocks, polling every 10 ms, until the service no longer reports
        /// background solving.
        /// </summary>
        public void CancelSolving()
        {
            var removeObjects = false;
            var disposing = false;
            foreach (var solver in _solvers.SelectMany(s => s.Value))
            {
                solver.PassNumber = Solver.PassNumberEnum.First;
                _solverService.AsyncIterationSolvingFinished(solver);
                solver.Cancel(removeObjects, disposing);
            }
            if (!removeObjects)
            {
                while (_solverService.IsSolvingAsync)
                {
                    Thread.Sleep(10);
                }
            }
        }
        /// <summary>
        /// Gives every solver the same lock object. The parent passes itself here before deleting a
        /// child's objects.
        /// </summary>
        public void SetSolverLocks(object lockObject)
        {
            foreach (var solver in _solvers.SelectMany(s => s.Value))
            {
                solver.SetLockObject(lockObject);
            }
        }
        /// <summary>
        /// Passes false as the second argument, whereas DeleteObjects passes true for the same
        /// call.
        /// </summary>
        public void ClearObjectCache(bool async = true)
        {
            foreach (var solverPair in _solvers)
            {
                foreach (var solver in solverPair.Value)
                {
                    solver.ClearObjectCache(async, false);
                }
            }
        }
        public void UpdateObjectIdentifiers()
        {
            foreach (var solvers in _solvers.Values)
                foreach (var solver in solvers)
                    solver.UpdateObjectIdentifiers();
        }
        /// <summary>
        /// Concatenates VisibleObjects across all types and iterations, in dictionary and list
        /// order.
        /// </summary>
        public virtual List<ModelObject> GetObjects()
        {
            var allObjects = new List<ModelObject>();
            foreach (var s in _solvers.Values)
                foreach (var solver in s)
                    allObjects.AddRange(solver.VisibleObjects);
            return allObjects;
        }
        /// <summary>
        /// Removes highlights before clearing caches. With clearOutput, the output data is cleared
        /// and base.ExpireDownStreamObjects is called directly, bypassing this class's override
        /// that would skip expiry when Async is on.
        /// </summary>
        public void DeleteObjects(bool async = true, bool clearOutput = false)
        {
            UnHighlightObjects();
            foreach (var solvers in _solvers.Values)
                foreach (var solver in solvers)
                {
                    solver.ClearObjectCache(async, true);
                }

            if (clearOutput && HasModelObjectOutput)
            {
                var outputIndex = Params.IndexOfOutputParam(_modelObjectOutputParam.Name);
                var output = Params.Output[outputIndex];
                output.ClearData();
                base.ExpireDownStreamObjects();
            }
        }
        public void HighlightObjects()
        {
            ModelInteractor.HighlightAsync<ModelObject>(GetObjects());
        }
        public void UnHighlightObjects()
        {
            // The cast to ArrayList selects the non-generic HighlightAsync overload for the null
            // argument.
            ModelInteractor.HighlightAsync((ArrayList)null);
        }
    }
}
