/*
 * Keeps an ordered cache of Tekla model objects that one component writes for an ISolverInput, and
 * reconciles that cache with the input on each solve. Generated objects are matched by list
 * position, with their GUIDs stored in a mapping file. A run reuses mapped objects, deletes
 * surplus ones, lets the input modify the first N, then rewrites the file if GUIDs changed.
 * Components that modify existing objects bypass the cache and file. Each run is bracketed by
 * TeklaSolverService.SolvingStarted and SolvingFinished, which commits the model. Runs execute
 * synchronously or through an ActionHandler, and list edits are serialized on a lock object that
 * callers may share between solvers.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Task = System.Threading.Tasks.Task;

namespace GTLink.Tools
{
    public class Solver
    {
        public enum PassNumberEnum { First, Second }

        /// <summary>
        /// Written into the mapping file in place of objects with an invalid identifier, so every
        /// other GUID keeps its position index.
        /// </summary>
        internal static readonly string _invalidObjectGuid = "feed02de-9e69-4c49-8cd3-b6b365061356";
        public string DebugId;
        private string _solverId;
        private ActionHandler _actions;

        private Action<string> _statusCallback;

        private string _guidsFilePath;

        private List<ModelObject> _objects;
        private List<ModelObject> _outputObjects;
        /// <summary>
        /// Number of leading cache entries that belong to the latest input; entries past it may be
        /// kept only as deleted placeholders.
        /// </summary>
        private int _visibleCount;
        private CancellationTokenSource _cancellationTokenSource;

        public int LastIterationNumber { get; set; }
        public PassNumberEnum PassNumber { get; set; }
        public bool AwaitsSecondPass { get; set; }
        public bool ExternalTrigger { get; set; }
        public bool NoGuidMapping { get; set; }
        public bool NoCommits { get; set; }
        /// <summary>
        /// Output objects are used only when their count matches the cache; either way a copy of
        /// the first _visibleCount entries is returned. Example: 5 cached, visible count 3 gives
        /// entries 0 to 2.
        /// </summary>
        public List<ModelObject> VisibleObjects
        {
            get
            {
                if (_outputObjects != null && _outputObjects.Count == _objects.Count)
                    return _outputObjects.GetRange(0, Math.Min(_visibleCount, _outputObjects.Count)).ToList();
                else
                    return _objects.GetRange(0, Math.Min(_visibleCount, _objects.Count)).ToList();
            }
        }
        private object _objectListLock;
        private ISolverInput _prevInput;



        public Solver(string solverId, Action<string> statusCallback, object objectListLock = null)
        {
            _solverId = solverId;
            _statusCallback = statusCallback;
            _objectListLock = objectListLock ?? new object();
            _actions = new ActionHandler();
            _objects = new List<ModelObject>();
            _cancellationTokenSource = new CancellationTokenSource();
            LastIterationNumber = 0;
            PassNumber = PassNumberEnum.First;
            AwaitsSecondPass = false;
            NoGuidMapping = false;
            NoCommits = false;
        }
        /// <summary>
        /// A null argument is ignored so the existing lock stays in place.
        /// </summary>
        public void SetLockObject(object objectListLock)
        {
            if (objectListLock == null)
                return;
            _objectListLock = objectListLock;
        }
        public void Solve(ISolverInput input, Action beforeStart=null, string guidsFilePath = null)
        {
            // Cancels any async run and queued actions first; this synchronous run itself gets no
            // token, so it cannot be cancelled.
            _cancellationTokenSource.Cancel();
            _actions.Cancel();

            if (beforeStart != null)
                Task.Run(beforeStart).Wait();
            if (input.IsModifyComponent)
                UpdateReferencedObjects(input);
            else
                UpdateGeneratedObjects(input, guidsFilePath);
        }
        public void SolveAsync(ISolverInput input, Action beforeStart = null, Action onCompleted = null, Action onCancel = null, Action<Exception> onException = null, string guidsFilePath = null)
        {
            _cancellationTokenSource.Cancel();
            // A fresh source per call lets the next call or Cancel stop only this run, whose token
            // is captured by the lambda.
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;
            Action action = () =>
            {
                if (beforeStart != null)
                    Task.Run(beforeStart).Wait();
                if (input.IsModifyComponent)
                    UpdateReferencedObjects(input, cancellationToken);
                else
                    UpdateGeneratedObjects(input, guidsFilePath, cancellationToken);
            };
            _actions.RunNext(action, onCancel, onException);
            _actions.Run(onCompleted);
        }
        public void Cancel(bool async, bool deleteObjects)
        {
            _cancellationTokenSource.Cancel();
            if (deleteObjects)
                _actions.RunNext(() => ClearObjectCache(false, true));
        }
        /// <summary>
        /// Forgets the tracked objects and deletes the mapping file without deleting anything from
        /// the model, so the objects stay in the model but this solver no longer tracks them.
        /// </summary>
        public void Bake()
        {
            FileHandler.DeleteGuids(_guidsFilePath);
            _objects.Clear();
            _outputObjects = null;
            _guidsFilePath = null;
        }
        /// <summary>
        /// when dependent component is solved
        /// </summary>
        private void UpdateReferencedObjects(ISolverInput input, CancellationToken cancellationToken = default)
        {
            // Objects come from the input rather than the cache, and no mapping file is read or
            // written.
            _objects = input.ModelObjects.ToList();
            _visibleCount = _objects.Count;
            TeklaSolverService.SolvingStarted();
            try
            {
                List<string> errorMessages = new List<string>();
                input.ModifyObjects(input.ModelObjects, _statusCallback, ExternalTrigger, _solverId, ref errorMessages, cancellationToken);
                _outputObjects = input.BuildOutputObjects(_objects, _visibleCount);
                // Errors are thrown only after outputs are built; the finally still commits, even
                // when NoCommits is set.
                if (errorMessages.Any())
                    throw new Exception(string.Join("\n", errorMessages));
            }
            finally //for error safety
            {
                TeklaSolverService.SolvingFinished(cancellationToken, true);
            }
        }
        /// <summary>
        /// when non-dependent component is solved (including for the first time)
        /// </summary>
        private void UpdateGeneratedObjects(ISolverInput input, string guidsFilePath = null, CancellationToken cancellationToken = default)
        {
            lock (_objectListLock)
            {
                TeklaSolverService.SolvingStarted();
                try
                {
                    // Clears the cache without deleting the objects and turns off file mapping for
                    // this run.
                    if (NoGuidMapping)
                    {
                        _objects.Clear();
                        guidsFilePath = null;
                    }
                    // A different mapping file invalidates the cache, so objects are rebuilt from
                    // the new file's GUIDs below.
                    if (guidsFilePath != _guidsFilePath)
                    {
                        _objects.Clear();
                        _guidsFilePath = guidsFilePath;
                    }
                    if (input.AlwaysRegenerate)
                    {
                        // With an empty cache the previous objects are known only from the file,
                        // so every GUID that still resolves is deleted and the file removed.
                        if (!_objects.Any())
                        {
                            var lastSavedGuids = FileHandler.LoadGuids(_guidsFilePath) ?? new List<string>();
                            foreach (string guid in lastSavedGuids)
                            {
                                if (string.IsNullOrEmpty(guid))
                                    continue;
                                ModelObject modelObject = input.NewModelObject();
                                modelObject.Identifier = ModelInteractor.Model.GetIdentifierByGUID(guid);
                                if (modelObject.Identifier.IsValid() && modelObject.Select())
                                    modelObject.Delete();
                            }
                            FileHandler.DeleteGuids(_guidsFilePath);
                        }
                        foreach (ModelObject modelObject in _objects)
                            modelObject.Delete();
                        _objects.Clear();
                    }
                    var prevCount = _objects.Count;
                    var prevVisibleCount = Math.Min(_visibleCount, prevCount);
                    var newCount = input.Count;
                    _visibleCount = newCount;
                    // Shrinking deletes entries newCount to prevVisibleCount-1 and resets their
                    // identifiers while keeping them in the list, so file positions stay stable.
                    // Example: 5 visible, new count 3 deletes entries 3 and 4.
                    if (newCount < prevVisibleCount)
                        for (int i = newCount; i < prevVisibleCount; i++)
                            try
                            {
                                if (_objects[i].Identifier.IsValid())
                                {
                                    _objects[i].Delete();
                                    _objects[i].Identifier = new Identifier();
                                }
                            }
                            catch { }
                    var errorMessages = new List<string>();
                    if (newCount > prevCount)
                    {
                        var lastSavedGuids = FileHandler.LoadGuids(_guidsFilePath) ?? new List<string>();
                        // Entries are created up to the larger of the new count and the saved GUID
                        // count, so objects left from an earlier larger run are picked up.
                        // Example: prevCount 0, newCount 2, 4 saved GUIDs creates 4 entries.
                        int greaterCount = Math.Max(newCount, lastSavedGuids.Count);
                        for (int i = prevCount; i < greaterCount; i++)
                        {
                            ModelObject modelObject = input.NewModelObject();
                            if (lastSavedGuids.Count > i)
                            {
                                if (string.IsNullOrEmpty(lastSavedGuids[i]))
                                    errorMessages.Add($"An empty object guid was found in the mapping file ({_guidsFilePath}).");
                                else
                                    modelObject.Identifier = ModelInteractor.Model.GetIdentifierByGUID(lastSavedGuids[i]);
                            }
                            _objects.Add(modelObject);
                        }
                        // Entries past the new count, created above only from saved GUIDs, are
                        // deleted; in the example, entries 2 and 3.
                        for (int i = newCount; i < _objects.Count; i++)
                            try
                            {
                                if (_objects[i].Identifier.IsValid())
                                {
                                    _objects[i].Delete();
                                    _objects[i].Identifier = new Identifier();
                                }
                            }
                            catch { }
                    }
                    var objs = _objects.GetRange(0, newCount);
                    // Only the first newCount entries are modified; the result says whether GUIDs
                    // changed and therefore whether the file must be rewritten.
                    var guidChanged = input.ModifyObjects(objs, _statusCallback, ExternalTrigger, _solverId, ref errorMessages, cancellationToken);
                    _outputObjects = input.BuildOutputObjects(_objects, newCount);

                    if (guidChanged)
                    {
                        // Saves one GUID per cached entry, including the deleted placeholders past
                        // newCount.
                        var newSavedGuids = _objects.Select(b => b.Identifier.IsValid() ? ModelInteractor.Model.GetGUIDByIdentifier(b.Identifier) : _invalidObjectGuid);
                        string errorMsgg = null;
                        FileHandler.SaveGuids(_guidsFilePath, newSavedGuids, ref errorMsgg);
                        if (errorMsgg != null)
                            errorMessages.Add(errorMsgg);
                    }

                    // Collected errors are thrown only after the mapping file is saved, so the
                    // file reflects this run even when it fails.
                    if (errorMessages.Any())
                        throw new Exception(string.Join("\n", errorMessages));
                }
                finally //for error safety
                {
                    bool commitChanges = !NoCommits;
                    TeklaSolverService.SolvingFinished(cancellationToken, commitChanges, DebugId);
                    // Commits unless NoCommits is set, and records the input even when the run
                    // threw.
                    _prevInput = input;
                }
            }
        }
        public void ClearObjectCache(bool async = true, bool deleteObjects = false)
        {
            _cancellationTokenSource.Cancel();
            // Async clearing is queued behind pending work; the synchronous path cancels queued
            // actions and clears at once.
            if (async)
                _actions.RunNext(() => ClearObjectCacheExecutor(deleteObjects));
            else
            {
                _actions.Cancel();
                ClearObjectCacheExecutor(deleteObjects);
            }
                
        }
        private void ClearObjectCacheExecutor(bool deleteObjects = false)
        {
            lock (_objectListLock)
            {
                TeklaSolverService.SolvingStarted();
                try
                {
                    if (deleteObjects)
                        for (int i = 0; i < Math.Min(_visibleCount, _objects.Count); i++)
                        {
                            try
                            {
                                if (_objects[i].Identifier.IsValid())
                                {
                                    _objects[i].Delete();
                                }
                            }
                            catch { }
                        }
                    _objects.Clear();
                    _outputObjects = null;
                }
                finally //for error safety
                {
                    TeklaSolverService.SolvingFinished();
                }
            }
        }
        
        /// <summary>
        /// Refreshes each cached object's identifier from its GUID, so the cache points at the
        /// objects with those GUIDs in the currently open model.
        /// </summary>
        public void UpdateObjectIdentifiers()
        {
            foreach(ModelObject modelObject in _objects)
            {
                Tekla.Structures.Model.Object o = modelObject;
                Identifier identifier = o.Identifier;
                Identifier identifierRenewed = ModelInteractor.Model.GetIdentifierByGUID(identifier.GUID.ToString());
                o.Identifier = identifierRenewed;
            }
        }
    }
}
