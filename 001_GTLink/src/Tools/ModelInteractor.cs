/*
 * Wraps the static connection to the open Tekla model and gives the rest of the program one place
 * to reach it for model info, commits, highlighting and interactive picking. One Model instance is
 * created when the type is first used, and UpdateModelInfo swaps it for a fresh one. Commits and
 * highlights go through two static switches that callers can set to suppress them. Each picking
 * method turns a picker ApplicationException into a null result, and the plural helpers keep
 * calling the single-pick methods until that null (or an empty point list) ends the sequence.
 * Point and polygon results from distance and face picks are converted into the current work
 * plane's local coordinates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using GTLink.Types;
using ModelObjectSelector = Tekla.Structures.Model.UI.ModelObjectSelector;

namespace GTLink.Tools
{
    internal class ModelInteractor
    {
        /// <summary>
        /// Queue shared by every highlight request, so selections are handed to RunNext instead of
        /// being run on the caller's thread.
        /// </summary>
        private static ActionHandler _actions;
        private static ModelObjectSelector _mos;

        internal static Model Model { get; private set; }
        /// <summary>
        /// Cached once on first read and then reused; only UpdateModelInfo refreshes it, so a model
        /// switch is not seen until that is called.
        /// </summary>
        internal static string _modelName;
        internal static string ModelName {
            get
            {
                if (_modelName == null)
                    _modelName = Model.GetInfo().ModelName;
                return _modelName;
            }
            private set => _modelName = value;
        }
        internal static string _modelPath;
        internal static string ModelPath
        {
            get
            {
                if(_modelPath == null)
                    _modelPath = Model.GetInfo().ModelPath;
                return _modelPath;
            }
            private set => _modelPath = value;
        }
        internal static bool PreventCommits { get; set; }
        internal static bool PreventHighlights { get; set; }

        /// <summary>
        /// Runs once, on first use of the type, so Model exists before any getter or picker touches
        /// it.
        /// </summary>
        static ModelInteractor()
        {
            PreventCommits = false;
            PreventHighlights = false;
            _actions = new ActionHandler();
            _mos = new ModelObjectSelector();
            Model = new Model();
        }
        public static void UpdateModelInfo()
        {
            // Replaces the Model instance and reads name and path again at once, instead of
            // waiting for the lazy getters.
            Model = new Model();
            ModelName = Model.GetInfo().ModelName;
            ModelPath = Model.GetInfo().ModelPath;
        }
        internal static bool IsConnected() => Model.GetConnectionStatus();
        
        /// <summary>
        /// When PreventCommits is true, Model.CommitChanges is never reached and the result is
        /// false.
        /// </summary>
        internal static bool CommitChanges() => !PreventCommits && Model.CommitChanges();
        public static void HighlightAsync<T>(IEnumerable<T> objects) where T : ModelObject
        {
            if (objects == null)
                return;
            HighlightAsync(new ArrayList(objects.ToList()));
        }
        public static void HighlightAsync(ArrayList objects)
        {
            // A null list becomes an empty one, so a selection call with no objects is still
            // queued.
            if (objects == null)
                objects = new ArrayList();
            if (!PreventHighlights)
                _actions.RunNext(()=> _mos.Select(objects, false));
        }
        public static IList<Point> PickPoints(Picker.PickPointEnum pickerEnum, string prompt = null)
        {
            List<Point> points;
            try
            {
                points = new Picker().PickPoints(pickerEnum, prompt)
                    .Cast<Point>().ToList();
                // Only distance picks are mapped into work-plane local coordinates; points from
                // every other pick mode are returned as the picker gave them.
                if(pickerEnum == Picker.PickPointEnum.PICK_TWO_DISTANCES)
                {
                    Matrix toLocal = Model.GetWorkPlaneHandler()
                                 .GetCurrentTransformationPlane()
                                 .TransformationMatrixToLocal;
                    points = points.Select(p => toLocal.Transform(p)).ToList();
                }
            }
            catch (ApplicationException)
            {
                points = null;
            }
            return points;
        }
        /// <summary>
        /// Picks repeatedly with the same mode and prompt, and ends when PickPoints returns null
        /// (picker exception) or zero points.
        /// </summary>
        public static IEnumerable<IList<Point>> PickPointGroups(Picker.PickPointEnum pickerEnum, string prompt = null)
        {
            IList<Point> points;
            while((points = PickPoints(pickerEnum, prompt)) != null && points.Count > 0)
                yield return points;
        }
        public static PickFaceInput PickFace(string prompt = null)
        {
            PickFaceInput pickFaceInput;
            try
            {
                // The transform is read before the pick, so the current work plane at the time of
                // the call is used for the polygon.
                Matrix toLocal = Model.GetWorkPlaneHandler()
                                 .GetCurrentTransformationPlane()
                                 .TransformationMatrixToLocal;
                PickInput pickInput = new Picker().PickFace(prompt);
                ModelObject modelObject = null;
                IList<Point> polygon = null;
                // If the pick holds several parts or polygons, the last of each kind wins; a
                // missing kind leaves that field null.
                foreach (InputItem inputItem in pickInput)
                {
                    if (inputItem.GetInputType() == InputItem.InputTypeEnum.INPUT_PART)
                        modelObject = inputItem.GetData() as ModelObject;
                    if (inputItem.GetInputType() == InputItem.InputTypeEnum.INPUT_3DPOLYGON)
                    {
                        polygon = (inputItem.GetData() as ArrayList).Cast<Point>().ToList();
                        polygon = polygon.Select(p => toLocal.Transform(p)).ToList();
                    }
                }
                pickFaceInput = new PickFaceInput()
                {
                    MO = modelObject,
                    Polygon = polygon
                };
            }
            catch (ApplicationException)
            {
                pickFaceInput = null;
            }
            return pickFaceInput;
        }
        public static IEnumerable<PickFaceInput> PickFaces(string prompt = null)
        {
            PickFaceInput pickFaceInput;
            // Keeps asking for faces until PickFace returns null, so the sequence ends only on a
            // picker exception.
            while ((pickFaceInput = PickFace(prompt)) != null)
                yield return pickFaceInput;
        }
        public static IList<ModelObject> PickObjects(Enum pickerEnum, string prompt = null)
        {
            List<ModelObject> pickObjects = new List<ModelObject>();
            try
            {
                var picker = new Picker();
                // A PickObjectEnum value picks one object, a PickObjectsEnum value picks many, and
                // any other enum type leaves the list empty.
                if (pickerEnum is Picker.PickObjectEnum)
                {
                    ModelObject pickedObject = picker.PickObject((Picker.PickObjectEnum)pickerEnum, prompt);
                    pickObjects.Add(pickedObject);
                }
                else if (pickerEnum is Picker.PickObjectsEnum)
                {
                    foreach (ModelObject pickedObject in picker.PickObjects((Picker.PickObjectsEnum)pickerEnum, prompt))
                        pickObjects.Add(pickedObject);
                }
                // Drops repeated picks of the same object by ID, keeping the first occurrence and
                // its order.
                pickObjects = pickObjects.DistinctBy(o => o.Identifier.ID).ToList();
            }
            catch (ApplicationException)
            {
                pickObjects = null;
            }
            return pickObjects;
        }
        public static IList<ModelObject> GetSelectedObjects(bool selectInstances = true)
        {
            List<ModelObject> SMCs = new List<ModelObject>();
            ModelObjectSelector selector = new ModelObjectSelector();
            ModelObjectEnumerator modelObjects = selector.GetSelectedObjects();
            // Set before the foreach starts, so it affects what the enumeration yields.
            modelObjects.SelectInstances = selectInstances;

            foreach (ModelObject modelObject in modelObjects)
                SMCs.Add(modelObject);
            return SMCs;
        }
    }
}
