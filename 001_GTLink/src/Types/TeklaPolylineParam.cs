/*
 * Grasshopper parameter that keeps green, solid Tekla control lines and polycurves in step with
 * its data. Three lists hold its state: objects just made by picking or rebuilding, the objects it
 * owns in the model, and their plain point geometry. After each solve, OnVolatileDataCollected
 * matches these lists against the incoming data and deletes the owned objects that are no longer
 * referenced. RecreateTeklaPolylines rebuilds the model objects from that geometry, stores them as
 * persistent data and asks for a new solve. Write and Read save the geometry as point strings, so
 * an opened file with a connected model rebuilds its lines in Tekla.
 */
using Grasshopper.GUI;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Types
{
    public class TeklaPolylineParam : TeklaModelObjectParam
    {
        /// <summary>
        /// Objects made by the last pick or rebuild. When this list is not empty, the next data
        /// collection takes them over as the owned set and empties the list.
        /// </summary>
        private List<ModelObject> _createdControlLines = new List<ModelObject>();
        /// <summary>
        /// Model objects this parameter owns. They are deleted when it leaves the document, or when
        /// output is cleared while sources are wired.
        /// </summary>
        private List<ModelObject> _currentControlLines = new List<ModelObject>();
        /// <summary>
        /// Point geometry of the owned objects, rebuilt after each data collection and written to
        /// the file.
        /// </summary>
        private List<PolyLine> _currentLines = new List<PolyLine>();

        public TeklaPolylineParam()
            : base(ParamInfos.PolylineParam, typeof(ControlPolycurve), typeof(ControlLine)) { }

        public override void CreateAttributes()
        {
            m_attributes = new TeklaPolylineParamAttributes(this);
        }

        protected override Grasshopper.Kernel.Types.GH_Goo<ModelObject> InstantiateT()
        {
            return new TeklaPolylineGoo();
        }

        public override string TypeName
        {
            get { return "Tekla Polyline"; }
        }

        /// <summary>
        /// Removing the parameter deletes every control object it owns, then commits so that Tekla
        /// shows the change.
        /// </summary>
        public override void RemovedFromDocument(Grasshopper.Kernel.GH_Document document)
        {
            foreach (var l in _currentControlLines)
            {
                l.Delete();
            }
            ModelInteractor.CommitChanges();

            base.RemovedFromDocument(document);
        }

        public override void DeleteObjects(bool async = true, bool clearOutput = false)
        {
            // With no wired sources the base handling applies; with sources, only this parameter's
            // own objects are unhighlighted and deleted.
            if (this.SourceCount == 0)
            {
                base.DeleteObjects(async, clearOutput);
            }
            else
            {
                UnHighlightObjects();
                foreach (var l in _currentControlLines)
                {
                    l.Delete();
                }
                ModelInteractor.CommitChanges();
            }
        }

        protected override void OnVolatileDataCollected()
        {
            base.OnVolatileDataCollected();

            if (!IsConnectedToTekla()) return;

            // Groups the collected goo by model object, so duplicates become one key. The value is
            // the InsertedFromGoo flag of the first item, or false for goo that is not a
            // TeklaPolylineGoo.
            var data = m_data.AllData(true).GroupBy(d => ((Grasshopper.Kernel.Types.GH_Goo<ModelObject>)d).Value).ToDictionary(g => g.Key, g => g.First() is TeklaPolylineGoo ? (g.First() as TeklaPolylineGoo).InsertedFromGoo : false);
            // Objects owned after the previous solve that are missing from the new data are queued
            // for deletion.
            var toBeDeleted = _currentControlLines.Except(data.Keys).ToList();
            _currentControlLines.Clear();

            // After a pick or rebuild, the fresh objects become the owned set, and every data
            // object that a goo cast inserted is queued for deletion as well.
            if (_createdControlLines.Any())
            {
                toBeDeleted.AddRange(data.Where(p => p.Value).Select(p => p.Key));
                _currentControlLines = _createdControlLines.ToList();
                _createdControlLines.Clear();
            }
            else if (this.SourceCount != 0)
            {
                // With wired sources, each incoming object that has a valid identifier is read
                // back with Select. Objects not inserted by a goo cast are copied into new green
                // objects that this parameter owns, while objects inserted by a goo cast are owned
                // directly.
                _currentControlLines = data.Select(newLine =>
                {
                    if (newLine.Key.Identifier.IsValid())
                    {
                        newLine.Key.Select();
                    }
                    if (!newLine.Value)
                    {
                        return NewControlPolyline(newLine.Key);
                    }
                    return newLine.Key;
                }).ToList();
            }
            else _currentControlLines = data.Keys.ToList();

            foreach (var l in toBeDeleted)
            {
                l.Delete();
            }
            // A single commit follows all the deletions.
            ModelInteractor.CommitChanges();

            // Each owned object is reduced to points: a control line gives its two endpoints, and
            // anything else is read as a ControlPolycurve and gives its polyline points.
            _currentLines = _currentControlLines.Select(p =>
            {
                IEnumerable<Point> points;
                if (!(p is ControlPolycurve))
                {
                    points = new Point[] { (p as ControlLine).Line.StartPoint, (p as ControlLine).Line.EndPoint };
                }
                else
                {
                    points = (p as ControlPolycurve).Geometry.GetPolylinePoints();
                }
                return new PolyLine(points);
            }).ToList();
        }

        public override IEnumerable<ModelObject> GetReferencedModelObjects()
        {
            return _currentControlLines;
        }

        /// <summary>
        /// With no stored geometry, copies are made from the owned objects and the originals are
        /// kept. Otherwise the owned objects are deleted and new ones are built from the stored
        /// geometry, for example after Read has filled it from a file.
        /// </summary>
        public void RecreateTeklaPolylines()
        {
            _createdControlLines.Clear();
            if (_currentLines.Count == 0)
            {
                foreach (var l in _currentControlLines)
                {
                    var controlLine = NewControlPolyline(l);
                    _createdControlLines.Add(controlLine);
                }
            }
            else
            {
                foreach (var l in _currentControlLines)
                {
                    l.Delete();
                }
                foreach (var l in _currentLines)
                {
                    var controlLine = NewControlPolyline(l);
                    _createdControlLines.Add(controlLine);
                }
            }

            ModelInteractor.CommitChanges();
            _currentControlLines.Clear();
            // The new objects replace the persistent data. Because the created list is now filled,
            // the solve started below takes them over as the owned set.
            PersistentData.Clear();
            SetPersistentData(_createdControlLines.Select(l => new TeklaPolylineGoo(l)).ToList());
            ExpireSolution(true);
        }

        public ModelObject NewControlPolyline(IEnumerable<Point> points)
        {
            return NewControlPolyline(new PolyLine(points));
        }

        public ModelObject NewControlPolyline(PolyLine polyLine)
        {
            // A three-point pick becomes a ControlPolycurve, while a two-point one becomes a
            // single ControlLine.
            if (polyLine.Points.Count > 2)
            {
                return NewControlPolyline(new Polycurve(polyLine));
            }
            else
            {
                return NewControlPolyline(new LineSegment((Point)polyLine.Points[0], (Point)polyLine.Points[1]));
            }
        }

        /// <summary>
        /// Copies an existing control object by its geometry, and returns null for any other type.
        /// </summary>
        public ModelObject NewControlPolyline(ModelObject controlPolyLine)
        {
            if (controlPolyLine is ControlLine)
            {
                return NewControlPolyline((controlPolyLine as ControlLine).Line);
            }
            if (controlPolyLine is ControlPolycurve)
            {
                return NewControlPolyline((controlPolyLine as ControlPolycurve).Geometry);
            }
            return null;
        }

        /// <summary>
        /// The polycurve is inserted into the model at once; committing is left to the caller.
        /// </summary>
        public ModelObject NewControlPolyline(Polycurve polyCurve)
        {
            var controlLine = new ControlPolycurve()
            {
                Color = ControlObjectColorEnum.GREEN,
                LineType = ControlObjectLineType.SolidLine,
                Geometry = polyCurve
            };
            controlLine.Insert();

            return controlLine;
        }

        /// <summary>
        /// Builds a green, solid, non-magnetic control line with zero extension, inserted but not
        /// committed.
        /// </summary>
        public ModelObject NewControlPolyline(LineSegment line)
        {
            var controlLine = new ControlLine()
            {
                Color = ControlLine.ControlLineColorEnum.GREEN,
                Extension = 0,
                IsMagnetic = false,
                Line = line,
                LineType = ControlObjectLineType.SolidLine
            };
            controlLine.Insert();

            return controlLine;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            bool succeded = BaseRead(reader);

            // Geometry is restored only while a Tekla model is connected; otherwise only the base
            // result is returned.
            if (!ModelInteractor.IsConnected()) return succeded;
            try
            {
                string lineString = null;
                int i = 0;
                // Reads the indexed "TeklaPolylines" entries from 0 upward until one is missing.
                while (reader.TryGetString("TeklaPolylines", i++, ref lineString))
                {
                    _currentLines.Add(ParseLineString(lineString));
                }

                _currentControlLines = PersistentData.Where(d => d != null).Select(d => d.Value).ToList();
                // The rebuild is skipped when the archive carries a message equal to
                // _externalTriggerString.
                if (!reader.Archive.Messages.Select(m => m.Message).Contains(_externalTriggerString))
                {
                    RecreateTeklaPolylines();
                }
            }
            catch
            { }
            return succeded;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            bool succeded = BaseWrite(writer);

            for (int i = 0; i < _currentLines.Count; i++)
            {
                writer.SetString("TeklaPolylines", i, GetLineString(_currentLines[i]));
            }

            return succeded;
        }

        private string GetLineString(PolyLine line)
        {
            // Each point is written as X;Y;Z; in the invariant culture, so (0,0,0),(1000,500,0)
            // becomes "0;0;0;1000;500;0;".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (Point p in line.Points.Cast<Point>())
            {
                sb.Append(p.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + p.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + p.Z.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";");
            }
            return sb.ToString();
        }

        private PolyLine ParseLineString(string lineString)
        {
            if (lineString == null) return null;

            // The empty entry after the trailing separator is dropped, so the example above splits
            // into six values.
            string[] data = lineString.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // At least two whole points are needed, and any value count that is not a multiple of
            // three gives null.
            if (data.Length < 6 || data.Length % 3 != 0)
            {
                return null;
            }
            List<Point> points = new List<Point>();

            for (int i = 0; i < data.Length; i += 3)
            {
                Point p = new Point(double.Parse(data[i], System.Globalization.CultureInfo.InvariantCulture), double.Parse(data[i + 1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(data[i + 2], System.Globalization.CultureInfo.InvariantCulture));
                points.Add(p);
            }

            return new PolyLine(points);
        }

        protected override Grasshopper.Kernel.GH_GetterResult Prompt_Singular(ref Grasshopper.Kernel.Types.GH_Goo<ModelObject> value)
        {
            // A single polygon pick in Tekla; fewer than two points cancels the prompt.
            IList<Point> points = PickerHelper.GetPointsFromTekla(this, Picker.PickPointEnum.PICK_POLYGON);
            if (points == null || points.Count < 2)
            {
                return Grasshopper.Kernel.GH_GetterResult.cancel;
            }
            var newPolyLine = NewControlPolyline(points);
            ModelInteractor.CommitChanges();
            // The new object is committed and recorded as the only created object, so the next
            // data collection takes it over.
            _createdControlLines.Clear();
            _createdControlLines.Add(newPolyLine);
            value = new TeklaPolylineGoo(newPolyLine);
            return Grasshopper.Kernel.GH_GetterResult.success;
        }

        protected override Grasshopper.Kernel.GH_GetterResult Prompt_Plural(ref List<Grasshopper.Kernel.Types.GH_Goo<ModelObject>> values)
        {
            IEnumerable<IList<Point>> pointPaths = PickerHelper.GetPointGroupsFromTekla(this, Picker.PickPointEnum.PICK_POLYGON);

            if (pointPaths == null)
            {
                return Grasshopper.Kernel.GH_GetterResult.cancel;
            }
            _createdControlLines.Clear();
            bool cancel = true;
            values = new List<Grasshopper.Kernel.Types.GH_Goo<ModelObject>>();
            // Each picked group with at least two points becomes its own committed object. Shorter
            // groups are skipped, and if no group qualifies the prompt is cancelled.
            foreach (var points in pointPaths.Where(g => g.Count >= 2))
            {
                cancel = false;
                var newPolyLine = NewControlPolyline(points);
                ModelInteractor.CommitChanges();
                _createdControlLines.Add(newPolyLine);
                values.Add(new TeklaPolylineGoo(newPolyLine));
            }
            if (cancel) return Grasshopper.Kernel.GH_GetterResult.cancel;
            return Grasshopper.Kernel.GH_GetterResult.success;
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ParamPolyline;
    }

    public class TeklaPolylineParamAttributes : TeklaModelObjectParamAttributes
    {
        public TeklaPolylineParamAttributes(TeklaPolylineParam owner) : base(owner) { }

        public override Grasshopper.GUI.Canvas.GH_ObjectResponse RespondToMouseDoubleClick(Grasshopper.GUI.Canvas.GH_Canvas sender, Grasshopper.GUI.GH_CanvasMouseEvent e)
        {

            var param = Owner as TeklaPolylineParam;
            // The base double-click response runs first, and then the parameter's Tekla objects
            // are rebuilt from the stored geometry.
            var res = base.RespondToMouseDoubleClick(sender, e);
            param.RecreateTeklaPolylines();
            return res;
        }
    }
}
