/*
 * A Grasshopper parameter that owns Tekla ControlPoint objects. Points picked in Tekla or restored
 * from a saved file are inserted into the model by this parameter, tracked, and deleted again when
 * they leave the data or the parameter is removed. Pick prompts and RecreateTeklaPoints fill a
 * pending list of inserted points, and the next OnVolatileDataCollected adopts that list as the
 * tracked set, deletes points no longer present and commits. Coordinates of the tracked points are
 * snapshotted after each collection, written to the file as text, and read back to insert fresh
 * points when a definition is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Collections;
using Rhino.Display;
using Rhino.Geometry;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Types
{
    using Point = Tekla.Structures.Geometry3d.Point;
    using Line = Tekla.Structures.Geometry3d.Line;
    using RhinoLine = Rhino.Geometry.Line;
    using RhinoCircle = Rhino.Geometry.Circle;

    using ControlPoint = Tekla.Structures.Model.ControlPoint;
    using ControlPolycurve = Tekla.Structures.Model.ControlPolycurve;
    using ControlLine = Tekla.Structures.Model.ControlLine;
    using ControlCircle = Tekla.Structures.Model.ControlCircle;
    using ControlPlane = Tekla.Structures.Model.ControlPlane;

    public class TeklaPointParam : TeklaModelObjectParam
    {
        /// <summary>
        /// Holds points this parameter has just inserted through a prompt or RecreateTeklaPoints;
        /// they wait here to be adopted on the next data collection, after which the list is
        /// emptied.
        /// </summary>
        private List<ControlPoint> _createdControlPoints = new List<ControlPoint>();
        /// <summary>
        /// The control points currently tracked: these are the ones deleted on removal and returned
        /// by GetReferencedModelObjects.
        /// </summary>
        private List<ControlPoint> _currentControlPoints = new List<ControlPoint>();
        /// <summary>
        /// Coordinate copies of the tracked points, refreshed after each collection; Write saves
        /// them and RecreateTeklaPoints rebuilds from them.
        /// </summary>
        private List<Point> _currentPoints = new List<Point>();

        public TeklaPointParam() : base(ParamInfos.PointParam, typeof(ControlPoint))
        {
            
        }

        public override void CreateAttributes()
        {
            m_attributes = new TeklaPointParamAttributes(this);
        }

        protected override GH_Goo<ModelObject> InstantiateT()
        {
            return new TeklaPointGoo();
        }

        public override string TypeName
        {
            get
            {
                return typeof(ControlPoint).ToShortString();
            }
        }

        /// <summary>
        /// Deletes every tracked point from the Tekla model and commits before detaching, so the
        /// points do not remain after the parameter is gone.
        /// </summary>
        public override void RemovedFromDocument(GH_Document document)
        {
            foreach (var previousPoint in _currentControlPoints)
            {
                previousPoint.Delete();
            }

            ModelInteractor.CommitChanges();

            base.RemovedFromDocument(document);
        }

        public override void DeleteObjects(bool async = true, bool clearOutput = false)
        {
            // With wired sources, the tracked points are copies this parameter inserted, so they
            // are unhighlighted and deleted here; without sources, deletion is left to the base
            // parameter.
            if (SourceCount != 0)
            {
                UnHighlightObjects();

                foreach (var previousPoint in _currentControlPoints)
                {
                    previousPoint.Delete();
                }

                ModelInteractor.CommitChanges();
            }
            else
            {
                base.DeleteObjects(async: async, clearOutput: clearOutput);
            }
       }

        protected override void OnVolatileDataCollected()
        {
            base.OnVolatileDataCollected();

            if (!IsConnectedToTekla(true))
                return;

            // Builds one entry per distinct incoming ControlPoint, flagged true when its first goo
            // is a TeklaPointGoo marked InsertedFromGoo; grouping drops duplicates in the data
            // tree.
            var newControlPoints = m_data.AllData(true).GroupBy(d => (ControlPoint)((GH_Goo<ModelObject>)d).Value).ToDictionary(g => g.Key, g => g.First() is TeklaPointGoo ? ((TeklaPointGoo)g.First()).InsertedFromGoo : false);

            // Previously tracked points that are not keys of the incoming set are deleted at the
            // end.
            var deleteList = _currentControlPoints.Except(newControlPoints.Keys).ToList();

            _currentControlPoints.Clear();

            // Points were just inserted by a prompt or by RecreateTeklaPoints. Incoming points
            // flagged InsertedFromGoo are also deleted, and the pending list becomes the tracked
            // set; for example, after picking two points both are adopted and the pending list is
            // emptied.
            if (_createdControlPoints.Any())
            {
                deleteList.AddRange(newControlPoints.Where(p => p.Value).Select(p => p.Key));
                _currentControlPoints = _createdControlPoints.ToList();
                _createdControlPoints.Clear();
            }
            else if (SourceCount != 0)
            {
                // With wired sources, each incoming point is selected in Tekla when its identifier
                // is valid. Unless it is flagged InsertedFromGoo, a new ControlPoint is inserted
                // at its location and tracked in its place.
                _currentControlPoints = newControlPoints.Select(newPoint =>
                {
                    if (newPoint.Key.Identifier.IsValid())
                        newPoint.Key.Select();

                    if (!newPoint.Value)
                    {
                        return NewControlPoint(newPoint.Key);
                    }

                    return newPoint.Key;

                }).ToList();

            }
            else
            {
                // With no pending points and no sources, the persistent points themselves are
                // tracked.
                _currentControlPoints = newControlPoints.Keys.ToList();
            }

            foreach (var newPoint in deleteList)
            {
                newPoint.Delete();
            }

            // A single commit covers the inserts and deletions above.
            ModelInteractor.CommitChanges();

            // new Point copies the coordinates, so this snapshot does not follow later changes to
            // the control points.
            _currentPoints = _currentControlPoints.Select(p => new Point(p.Point)).ToList();
        }

        public override IEnumerable<ModelObject> GetReferencedModelObjects()
        {
            return _currentControlPoints;
        }

        /// <summary>
        /// Replaces the tracked points with freshly inserted ones, makes them the persistent data
        /// and recomputes, so the next OnVolatileDataCollected adopts them as pending points.
        /// Without saved coordinates, it copies the tracked points' locations and leaves the old
        /// points in place. With saved coordinates, it deletes the tracked points and inserts one
        /// point per saved coordinate.
        /// </summary>
        public void RecreateTeklaPoints()
        {
            _createdControlPoints.Clear();

            if (_currentPoints.Count == 0)
            {
                foreach (var point in _currentControlPoints)
                {
                    var newPoint = NewControlPoint(point);
                    _createdControlPoints.Add(newPoint);
                }
            }

            else
            {
                foreach (var arc in _currentControlPoints)
                {
                    arc.Delete();
                }
                foreach (var point in _currentPoints)
                {
                    var newPoint = NewControlPoint(point);
                    _createdControlPoints.Add(newPoint);
                }
            }
            ModelInteractor.CommitChanges();
            _currentControlPoints.Clear();

            PersistentData.Clear();

            SetPersistentData(_createdControlPoints.Select(l => new TeklaPointGoo(l)).ToList());

            ExpireSolution(true);
        }

        public ControlPoint NewControlPoint(ControlPoint controlPoint)
        {
            return NewControlPoint(controlPoint.Point);
        }

        /// <summary>
        /// Inserts without committing; callers commit afterwards, either once per batch or once per
        /// point.
        /// </summary>
        public ControlPoint NewControlPoint(Point point)
        {
            var newPoint = new ControlPoint(point);
            newPoint.Insert();
            return newPoint;
        }

        public override bool Read(GH_IReader reader)
        {
            var baseRead = BaseRead(reader);

            if (!ModelInteractor.IsConnected())
                return baseRead;

            // Any exception while restoring points is swallowed, and the base read result is still
            // returned.
            try
            {
                string pointString = null;
                var i = 0;
                // Reads indexed entries 0, 1, 2 and so on until one is missing, matching how Write
                // numbers them.
                while (reader.TryGetString("TeklaPoints", i++, ref pointString))
                {
                    _currentPoints.Add(ParsePointString(pointString));
                }

                _currentControlPoints = PersistentData.Where(d => d != null).Select(d => (ControlPoint)d.Value).ToList();

                // Points are rebuilt unless one of the archive messages equals
                // _externalTriggerString.
                if (!reader.Archive.Messages.Select(m => m.Message).Contains(_externalTriggerString))
                {
                    RecreateTeklaPoints();
                }
            }
            catch (Exception)
            {
            }

            return baseRead;
        }

        public override bool Write(GH_IWriter writer)
        {
            var baseWrite = BaseWrite(writer);

            for (int i = 0; i < _currentPoints.Count; i++)
            {
                writer.SetString("TeklaPoints", i, GetPointString(_currentPoints[i]));
            }

            return baseWrite;
        }

        private string GetPointString(Point point)
        {
            // Invariant culture keeps '.' as the decimal mark whatever the system locale; for
            // example, (1000, 2500.5, 0) gives "1000;2500.5;0".
            return point.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + point.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + point.Z.ToString(System.Globalization.CultureInfo.InvariantCulture);                                   
        }

        private Point ParsePointString(string pointString)
        {
            if (pointString == null)
                return null;

            var strings = pointString.Split(';');
            // Anything other than exactly three fields, such as "1;2", yields null instead of a
            // point.
            if (strings.Length != 3)
                return null;

            return new Point(
                double.Parse(strings[0], System.Globalization.CultureInfo.InvariantCulture), 
                double.Parse(strings[1], System.Globalization.CultureInfo.InvariantCulture), 
                double.Parse(strings[2], System.Globalization.CultureInfo.InvariantCulture));
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_Goo<ModelObject> value)
        {
            // A cancelled or empty pick returns cancel and inserts nothing.
            var createdPoints = PickerHelper.GetPointsFromTekla(this, Picker.PickPointEnum.PICK_ONE_POINT);
            if (createdPoints == null || !createdPoints.Any())
                return GH_GetterResult.cancel;

            var newPoint = NewControlPoint(createdPoints.FirstOrDefault());
            ModelInteractor.CommitChanges();
            // The single new point becomes the only pending point, so the next collection adopts
            // it.
            _createdControlPoints.Clear();
            _createdControlPoints.Add(newPoint);
            value = new TeklaPointGoo(newPoint);
            return GH_GetterResult.success;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Goo<ModelObject>> values)
        {
            var createdPoints = PickerHelper.GetPointsFromTekla(this, Picker.PickPointEnum.PICK_N_POINTS);
            if (createdPoints == null || !createdPoints.Any())
                return GH_GetterResult.cancel;

            _createdControlPoints.Clear();
            values = new List<GH_Goo<ModelObject>>();
            foreach (var createdPoint in createdPoints)
            {
                var newPoint = NewControlPoint(createdPoint);
                // Commits after every insert, not once after the loop.
                ModelInteractor.CommitChanges();
                _createdControlPoints.Add(newPoint);
                values.Add(new TeklaPointGoo(newPoint));
            }

            return GH_GetterResult.success;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ParamPoint; }
        }
    }
}
