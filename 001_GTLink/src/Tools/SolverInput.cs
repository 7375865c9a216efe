/*
 * Drives the insertion or modification of a list of Tekla model objects of type T and reports
 * progress through a throttled status callback. ModifyObjects is the main path: it first builds
 * the phase list, then for each object decides between Modify and Insert based on whether the
 * object can be selected in the model. It calls the Pre/Post hooks around each object, then
 * applies phases and user-defined attributes. Failures are collected as text in the caller's error
 * list rather than thrown. Subclasses supply Count, NewModelObject and, optionally, an input hash
 * and the hooks.
 */
using GTLink.Catalog;
using GTLink.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Line = Tekla.Structures.Geometry3d.Line;

namespace GTLink.Tools
{
    public abstract class SolverInput<T> : ISolverInput where T : ModelObject
    {
        /// <summary>
        /// When null, ModifyObjects locks on each individual object instead, so only subclasses
        /// that set this serialize work across objects.
        /// </summary>
        protected object _lockObject;

        private Action<string> _statusCallback;

        /// <summary>
        /// Timer with a 100 ms interval that fires once per start; it reports whatever status is
        /// current when it fires, so bursts of UpdateStatus calls reach the callback as a later
        /// snapshot rather than one call each.
        /// </summary>
        private System.Timers.Timer _statusTimer;

        public abstract int Count { get; }

        public abstract ModelObject NewModelObject();

        public IList<int?> PhaseNumbers { get; set; }

        private IList<Phase> Phases { get; set; }

        public IList<Attributes> UDAs { get; set; }

        public IList<ModelObject> ModelObjects { get; set; }

        /// <summary>
        /// True once existing model objects have been assigned, meaning this input targets objects
        /// already in the model.
        /// </summary>
        public bool IsModifyComponent => this.ModelObjects != null;

        public virtual bool AlwaysRegenerate => false;

        /// <summary>
        /// Static, so hashes persist across all SolverInput instances and solves, keyed by model
        /// object.
        /// </summary>
        private static Dictionary<ModelObject, string> _oldInputHashes
            = new Dictionary<ModelObject, string>();

        private string _currentStatus = "";

        public SolverInput()
        {
            if (this._statusTimer == null)
            {
                this._statusTimer = new System.Timers.Timer();
                this._statusTimer.Interval = 100;
                this._statusTimer.AutoReset = false;
                this._statusTimer.Elapsed += (source, e) =>
                {
                    // Runs on a timer thread, not on the thread that called UpdateStatus.
                    this._statusCallback?.Invoke(this._currentStatus);
                };
            }
        }

        private void UpdateStatus(string status)
        {
            this._currentStatus = status;
            this._statusTimer.Start();
        }

        public Type GetModelObjectType() => typeof(T);

        public virtual List<ModelObject> BuildOutputObjects(IList<ModelObject> objects, int visibleCount)
        {
            return null;
        }

        /// <summary>
        /// Compares the input hash for index i against the one stored for obj, then stores the new
        /// hash regardless of the result. A null hash always counts as changed, so with the default
        /// GetInputHash this returns true on every call.
        /// </summary>
        private bool InputHasChanged(int i, ModelObject obj)
        {
            bool changed = false;
            var inputHash = this.GetInputHash(i);
            if (!_oldInputHashes.TryGetValue(obj, out var oldHash)
                || oldHash == null
                || oldHash != inputHash)
            {
                changed = true;
            }

            _oldInputHashes[obj] = inputHash;
            return changed;
        }

        protected virtual string GetInputHash(int i) => null;

        /// <summary>
        /// Maps each new beam index to the index of an old beam with equal start and end points, or
        /// -1 when none matches. For example, if old beams are (A→B, C→D) and new ones are (C→D,
        /// E→F), the result is [1, -1]. Inputs that are not both BeamSolverInput give an empty
        /// list.
        /// </summary>
        public virtual List<int> CompareToInput(ISolverInput input)
        {
            var mapping = new List<int>();
            if (this is BeamSolverInput && input is BeamSolverInput)
            {
                BeamSolverInput oldInput = input as BeamSolverInput;
                BeamSolverInput newInput = this as BeamSolverInput;
                for (int newIndex = 0; newIndex < newInput.Count; newIndex++)
                {
                    var t = oldInput.StartPoints.Select((start, oldIndex) => (start, oldIndex))
                        .FirstOrDefault(s => s.start.Equals(newInput.StartPoints[newIndex])
                                        && oldInput.EndPoints[s.oldIndex].Equals(newInput.EndPoints[newIndex]));
                    // FirstOrDefault on a value tuple yields (null, 0) when nothing matches; that
                    // pair is turned into -1 so it is not confused with a real match at old index
                    // 0.
                    mapping.Add((t.start == null && t.oldIndex == 0) ? -1 : t.oldIndex);
                }
            }

            return mapping;
        }

        /// <summary>
        /// Unlike CompareToInput, unmatched beams add nothing, so the result can be shorter than
        /// Count and its positions no longer line up with input indices. It requires every object
        /// to be a Beam, because Cast throws otherwise.
        /// </summary>
        public virtual List<int> CompareToCreatedObjects(IList<ModelObject> objects)
        {
            var mapping = new List<int>();
            if (this is BeamSolverInput)
            {
                BeamSolverInput newInput = this as BeamSolverInput;
                var objectsList = objects.Cast<Beam>()
                    .Select((b, index) => new { Index = index, Start = b.StartPoint, End = b.EndPoint }).ToList();
                for (int newIndex = 0; newIndex < newInput.Count; newIndex++)
                {
                    var t = objectsList.FirstOrDefault(b => b.Start.Equals(newInput.StartPoints[newIndex])
                                        && b.End.Equals(newInput.EndPoints[newIndex]));
                    if (t != null)
                    {
                        mapping.Add(t.Index);
                    }
                }
            }

            return mapping;
        }

        /// <summary>
        /// Returns true only if at least one object was newly inserted; successful modifications
        /// alone leave it false. Errors for individual objects are appended to errorMessages, and
        /// processing continues with the next object.
        /// </summary>
        public virtual bool ModifyObjects(IList<ModelObject> modelObjects, Action<string> statusCallback, bool externalTrigger, string solverId, ref List<string> errorMessages, CancellationToken token = default)
        {
            this._statusCallback = statusCallback;

            string objectType = typeof(T).ToShortString() + "s";

            // Must run before the loop so that SetPhase, called from PostModifyObject, sees phases
            // that already exist in the model.
            this.PreparePhases();

            var componentAdded = false;
            for (int i = 0; i < modelObjects.Count; i++)
            {
                // A default token cannot be cancelled, so the check is skipped entirely in that
                // case.
                if (token != default && token.IsCancellationRequested)
                {
                    this.OnCancel();
                    this.UpdateStatus("Cancelled");
                    return componentAdded;
                }

                // For example, the third of ten objects reports "3 of 10 " followed by the short
                // type name with "s" appended.
                this.UpdateStatus((i + 1) + " of " + modelObjects.Count + " " + objectType);

                var obj = (T)modelObjects[i];
                bool selected;
                try
                {
                    // A successful Select means the object already exists in the model, so it will
                    // be modified rather than inserted.
                    selected = obj.Identifier.IsValid() && obj.Select();
                }
                catch (IndexOutOfRangeException)
                {
                    // This exception during selection is treated as "exists", which sends the
                    // object down the Modify path.
                    selected = true;
                }

                this.PreModifyObject(i, obj);
                try
                {
                    lock (this._lockObject ?? obj)
                    {
                        // The identifier is checked again inside the lock, because PreModifyObject
                        // may have changed the object.
                        selected &= obj.Identifier.IsValid();
                        if (selected)
                        {
                            if (!obj.Modify())
                            {
                                var errorMessage = "Failed to modify " + obj.GetType().ToShortString() + " # " + i;
                                errorMessage += ". " + this.GetSpecificErrorMessage(obj);
                                errorMessages.Add(errorMessage);
                            }
                        }
                        else
                        {
                            try
                            {
                                var inserted = false;

                                if (externalTrigger)
                                {
                                    // The label combines solverId and the index, for example
                                    // "s1_4" for the fifth object, which links each inserted
                                    // object to this solver run.
                                    obj.SetLabel(solverId + "_" + i);
                                }

                                if (!obj.Insert())
                                {
                                    if (obj is SurfaceTreatment)
                                    {
                                        inserted = obj.Identifier.IsValid() && obj.Select();
                                        var check1 = ModelInteractor.Model.GetGUIDByIdentifier(obj.Identifier);
                                        var check2 = ModelInteractor.Model.GetIdentifierByGUID(obj.Identifier.GUID.ToString());

                                        Console.WriteLine(check1 + " " + check2);
                                    }

                                    var errorMessage = "Failed to insert " + obj.GetType().ToShortString() + " # " + i;
                                    errorMessage += ". " + this.GetSpecificErrorMessage(obj);
                                    // If a component fails to insert, it is retried once with
                                    // every single-object input switched to a multi-object input
                                    // type.
                                    var component = obj as Component;
                                    if(component != null)
                                    {
                                        var compInput = component.GetComponentInput();
                                        if(compInput == null)
                                        {
                                            errorMessage += ". Component input is null.";
                                        }
                                        else
                                        {
                                            // The individual input items are only reachable through the non-public _InputObjects field.
                                            var inputObjects = (ArrayList)typeof(ComponentInput)
                                                                   .GetField("_InputObjects", BindingFlags.NonPublic | BindingFlags.Instance)
                                                                   .GetValue(compInput);

                                            if (inputObjects.Count > 0)
                                            {
                                                var primaryInputs = new List<dynamic>();

                                                // The input items are accessed dynamically, their type is not public.
                                                var inputDataType = inputObjects[0].GetType().GetField("InputType");
                                                // The InputType field is read from the first item's
                                                // runtime type and then applied to every item, which
                                                // assumes all items share that type.
                                                foreach (dynamic inputObject in inputObjects)
                                                {
                                                    if (inputDataType.GetValue(inputObject) == InputItem.InputTypeEnum.INPUT_1_OBJECT)
                                                    {
                                                        // Retry single object inputs as multiple object inputs.
                                                        inputDataType.SetValue(inputObject, InputItem.InputTypeEnum.INPUT_N_OBJECTS);
                                                        primaryInputs.Add(inputObject);
                                                    }
                                                }

                                                if (primaryInputs.Any())
                                                {
                                                    // This is the retry: Insert is attempted again with
                                                    // the altered input types.
                                                    if (component.Insert())
                                                    {
                                                        inserted = true;
                                                    }
                                                    else
                                                    {
                                                        // Restore the original input types.
                                                        foreach (var primaryInput in primaryInputs)
                                                        {
                                                            inputDataType.SetValue(primaryInput, InputItem.InputTypeEnum.INPUT_1_OBJECT);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The error is recorded only when the retry did not recover
                                    // the insert.
                                    if (!inserted)
                                    {
                                        errorMessages.Add(errorMessage);
                                    }
                                }
                                else
                                {
                                    inserted = true;
                                }

                                if (inserted)
                                {
                                    componentAdded = true;
                                    // Marking the object as selected lets the post-modify step
                                    // below run Modify on the freshly inserted object.
                                    selected = true;

                                    // A second Modify is needed when a subclass asks for it after
                                    // insertion, and always for components created by an external
                                    // trigger.
                                    if (this.PostInsertObject(i, obj) || (externalTrigger && obj is BaseComponent))
                                    {
                                        if (!obj.Modify())
                                        {
                                            ("Failed to modify (after insertion) " + obj.GetType().ToShortString() + " # " + i).ToString();
                                        }
                                    }
                                }

                            }
                            catch (ArgumentException e)
                            {
                                var errorMessage = "Failed to insert " + obj.GetType().ToShortString() + " # " + i + ": " + e.Message;
                                errorMessages.Add(errorMessage);
                            }
                        }
                    }

                    // This runs outside the lock and for every object, whether it was modified,
                    // inserted or failed; the extra Modify happens only when the hook returns true
                    // and the object exists.
                    if (this.PostModifyObject(i, obj))
                    {
                        if (selected && !obj.Modify())
                        {
                            ("Failed to post-modify " + obj.GetType().ToShortString() + " # " + i).ToString();
                        }
                    }
                }
                catch (ArgumentException e)
                {
                    var errorMessage = "Failed to insert or modify " + obj.GetType().ToShortString() + " # " + i + ": " + e.Message;
                    errorMessages.Add(errorMessage);
                }
            }

            this.UpdateStatus("Completed");
            return componentAdded;
        }

        /// <summary>
        /// Builds a hint to add to insert or modify errors. For a part, it checks whether the
        /// profile exists in the catalog, taking the unit setting into account. For an edge
        /// chamfer, it explains the edge-numbering issue. For any other object, it returns an empty
        /// string.
        /// </summary>
        private string GetSpecificErrorMessage(ModelObject modelObject)
        {
            var specificMessage = "";
            var part = modelObject as Part;
            if (part != null)
            {
                if (!ProfileHelper.ProfileExists(part.Profile.ProfileString, Settings.Default.UseTeklaUnitsForProfiles))
                {
                    specificMessage += "The profile \"" + part.Profile.ProfileString + "\" does not exist.";
                    if (!Settings.Default.UseTeklaUnitsForProfiles)
                    {
                        specificMessage += " If you are using parametric profiles and want to enter values for the parameters in the current Tekla units, enable 'Use Tekla Units for Profiles' in the Tekla menu in Grasshopper. Otherwise the parameter values will be assumed to be in mm.";
                    }
                }
                else
                {
                    specificMessage += "Check that input values are valid (e.g. that the dimensions of the input geometry aren't too small, etc.).";
                }
            }
            else if (modelObject is EdgeChamfer)
            {
                specificMessage += "Check that the chamfer input line is on a part edge. In case you're using a Convert to Brep component to read the edges, set the SolidType to RAW - otherwise the edge numbering might change between solves because of the chamfer.";
            }

            return specificMessage;
        }

        protected virtual void PreModifyObject(int i, T obj)
        {
        }

        /// <summary>
        /// Return true to request another Modify right after a successful insert.
        /// </summary>
        protected virtual bool PostInsertObject(int i, T obj) => false;

        /// <summary>
        /// The default applies the phase and user-defined attributes and returns false, so no extra
        /// Modify follows. An override returning true makes ModifyObjects call Modify again on
        /// existing objects.
        /// </summary>
        protected virtual bool PostModifyObject(int i, T obj)
        {
            this.SetPhase(i, obj);
            this.ApplyUDAs(i, obj);

            return false;
        }

        protected virtual void OnCancel()
        {
        }

        /// <summary>
        /// Turns PhaseNumbers into Phase objects aligned index by index, keeping null entries as
        /// null. Each distinct number is looked up in the model and inserted as "Phase N" if it is
        /// missing. For example, [2, null, 2] creates or finds phase 2 once and yields [P2, null,
        /// P2]. When the list is null or contains only nulls, Phases is set to null.
        /// </summary>
        private void PreparePhases()
        {
            if (this.PhaseNumbers != null)
            {
                if (this.PhaseNumbers.Any(i => i != null))
                {
                    var phaseDict = new Dictionary<int, Phase>();
                    foreach (var phaseNumber in this.PhaseNumbers.Where(i => i != null).Distinct())
                    {
                        var phase = new Phase(phaseNumber.Value, "Phase " + phaseNumber.Value, "", 0);
                        if (!phase.Select())
                        {
                            phase.Insert();
                        }
                        phaseDict[phaseNumber.Value] = phase;
                    }

                    this.Phases = this.PhaseNumbers.Select(i => i == null ? null : phaseDict[i.Value]).ToList();
                    return;
                }
            }

            this.Phases = null;
        }

        private void SetPhase(int i, T obj)
        {
            if (this.Phases == null || !this.Phases.Any())
            {
                return;
            }

            // The phase is picked by ElementAtOrLast for index i; a null entry leaves the object's
            // phase untouched.
            var phase = this.Phases.ElementAtOrLast(i);
            if (phase != null)
            {
                obj.SetPhase(phase);
                if (obj is BaseComponent)
                {
                    // A component's phase is also set on all of its children, including those
                    // inside exploded components.
                    AssemblyHelper.GetAllChildren(obj, explodeComponents: true, includeExplodedObjectInstances: true).ForEach(o => o.SetPhase(phase));
                }
            }
        }

        private void ApplyUDAs(int i, T obj)
        {
            if (this.UDAs == null || !this.UDAs.Any())
            {
                return;
            }

            // The attribute set for index i is chosen the same way as the phase in SetPhase.
            var attributes = this.UDAs.ElementAtOrLast(i);

            obj.SetUDAs(attributes, writeToObject: true);
        }

        /// <summary>
        /// Returns null when the input is null or when no attribute set contains a parsable phase,
        /// so callers get either null or a list with one entry per attribute set. Each found phase
        /// key is removed from its attribute set as a side effect.
        /// </summary>
        protected List<int?> ExtractPhaseNumbers(IList<Attributes> attributes)
        {
            if (attributes == null)
            {
                return null;
            }

            var phaseNumbers = attributes.Select(a => this.ExtractPhaseNumber(a)).ToList();

            if (!phaseNumbers.Any(p => p != null))
            {
                return null;
            }

            return phaseNumbers;
        }

        /// <summary>
        /// Matches the key "phase" case-insensitively, so "Phase" and "PHASE" also qualify. The key
        /// is removed only when its value parses as an integer; for example, "phase"="abc" stays in
        /// the attributes and null is returned.
        /// </summary>
        protected int? ExtractPhaseNumber(Attributes attributes)
        {
            if (attributes == null)
            {
                return null;
            }

            var kvp = attributes.FirstOrDefault(a => a.Key.Equals("phase", StringComparison.OrdinalIgnoreCase));
            // A default KeyValuePair has a null key, which is how a missing "phase" entry shows up
            // here.
            if (kvp.Key != null)
            {
                if (int.TryParse(kvp.Value?.ToString(), out var phaseNumber))
                {
                    attributes.Remove(kvp.Key);
                    return phaseNumber;
                }
            }

            return null;
        }
    }
}
