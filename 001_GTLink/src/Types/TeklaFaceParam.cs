/*
 * Grasshopper parameter that represents picked Tekla faces as yellow ControlPolycurve outlines
 * inserted into the model. Faces picked through Prompt_Singular or Prompt_Plural, or rebuilt by
 * RecreateTeklaPolylines, are staged in _createdControlLines; OnVolatileDataCollected then adopts
 * them as _currentControlLines, deletes outlines that are no longer referenced, commits, and
 * snapshots each outline's points and father info into _currentLines. Write saves that snapshot as
 * strings and Read restores it, rebuilding the model outlines unless the archive carries the
 * external trigger message. Removal from the document or DeleteObjects erases the outlines it
 * currently owns.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using GH_IO.Serialization;
using System.Globalization;
using System.Text;
using TeklaGeo = Tekla.Structures.Geometry3d;
using TeklaModel = Tekla.Structures.Model;


namespace GTLink.Types
{
    public class TeklaFaceParam : TeklaModelObjectParam
    {
        /// <summary>
        /// Name of the dynamic string property on each outline that stores its father MOInfo
        /// string.
        /// </summary>
        public const string FatherInfoAttributeName = "_faceFatherInfo";
        /// <summary>
        /// Outlines freshly inserted by picking or recreation, waiting for the next
        /// OnVolatileDataCollected to adopt them; emptied there once adopted.
        /// </summary>
        private List<TeklaModel.ModelObject> _createdControlLines = new List<TeklaModel.ModelObject>();
        /// <summary>
        /// Outlines this parameter currently owns; these are what GetReferencedModelObjects returns
        /// and what removal deletes.
        /// </summary>
        private List<TeklaModel.ModelObject> _currentControlLines = new List<TeklaModel.ModelObject>();
        /// <summary>
        /// Geometry snapshot of _currentControlLines (points plus father info), used by Write and
        /// by RecreateTeklaPolylines.
        /// </summary>
        private List<FaceInfo> _currentLines = new List<FaceInfo>();

        public TeklaFaceParam()
            : base(ParamInfos.FaceParam, new Type[] { typeof(TeklaModel.ControlPolycurve) })
        {
        }

        public override void CreateAttributes()
        {
            m_attributes = new TeklaFaceParamAttributes(this);
        }

        protected override GH_Goo<TeklaModel.ModelObject> InstantiateT()
        {
            return new TeklaPolylineGoo();
        }

        public override string TypeName
        {
            get
            {
                return "Tekla Face";
            }
        }

        /// <summary>
        /// Deletes every owned outline from the model and commits before the base removal runs.
        /// </summary>
        public override void RemovedFromDocument(GH_Document document)
        {
            foreach (var cl in _currentControlLines)
                cl.Delete();
            ModelInteractor.CommitChanges();
            base.RemovedFromDocument(document);
        }
        public override void DeleteObjects(bool async = true, bool clearOutput = false)
        {
            // When wired to a source, only the owned outlines are unhighlighted and deleted and
            // the base deletion is skipped; otherwise the base handles it.
            if (SourceCount != 0)
            {
                UnHighlightObjects();
                foreach (var cl in _currentControlLines)
                    cl.Delete();
                ModelInteractor.CommitChanges();
            }
            else
            {
                base.DeleteObjects(async, clearOutput);
            }
        }
        protected override void OnVolatileDataCollected()
        {
            base.OnVolatileDataCollected();
            // Stops after the base collection when IsConnectedToTekla(true) fails, leaving all
            // three lists untouched.
            if (!IsConnectedToTekla(true))
                return;
            //The tekla objects passed in by using tekla-gh components
            var linesDicObtained = m_data.AllData(true).GroupBy(d => ((GH_Goo<TeklaModel.ModelObject>)d).Value).ToDictionary(g => g.Key,
                g => (g.First()) is TeklaPolylineGoo ? (g.First() as TeklaPolylineGoo).InsertedFromGoo : false);
            // Outlines owned before this run that no longer appear in the incoming data.
            var deadLines = _currentControlLines.Except(linesDicObtained.Keys).ToList();
            //The objects are recreated by pick or changed input
            _currentControlLines.Clear();
            // Freshly created outlines win: any incoming object flagged InsertedFromGoo is queued
            // for deletion and the staged list becomes the owned list.
            if (_createdControlLines.Any())
            {
                deadLines.AddRange(linesDicObtained.Where(p => p.Value).Select(p => p.Key));
                _currentControlLines = _createdControlLines.ToList();
                _createdControlLines.Clear();
            }
            else
            {
                //The objects are recreated by input tekla objects(not by tekla-gh components)
                if (SourceCount != 0)
                {
                    _currentControlLines = linesDicObtained.Select(newLine =>
                    {
                        // Objects with a valid identifier are refreshed from the model with Select
                        // before use.
                        if(newLine.Key.Identifier.IsValid())
                            newLine.Key.Select();
                        // Objects not flagged InsertedFromGoo are copied into a new outline that
                        // this parameter owns; flagged ones are kept as they are.
                        if (!newLine.Value)
                            return NewControlPolyline(newLine.Key);
                        return newLine.Key;
                    }).ToList();
                }
                else
                {
                    // With no wired source the incoming objects are owned directly.
                    _currentControlLines = linesDicObtained.Keys.ToList();
                }
            }
            // Dead outlines are deleted and a single commit then pushes these deletions and any
            // new copies to the model.
            foreach (var dl in deadLines)
                dl.Delete();
            ModelInteractor.CommitChanges();
            // Rebuilds the snapshot: each owned outline, cast to ControlPolycurve, yields its
            // polyline points and, when the father property is present, a parsed MOInfo; otherwise
            // FatherInfo stays null.
            _currentLines = _currentControlLines.Select(p =>
            {
                var faceInfo = new FaceInfo();
                faceInfo.Polygon = new TeklaGeo.PolyLine(((p as TeklaModel.ControlPolycurve).Geometry.GetPolylinePoints()));
                string info = null;
                if (p.GetDynamicStringProperty(FatherInfoAttributeName, ref info))
                    faceInfo.FatherInfo = MOInfo.Parse(info);
                return faceInfo;
            }).ToList();
        }
        public override IEnumerable<TeklaModel.ModelObject> GetReferencedModelObjects()
        {
            return _currentControlLines;
        }
        /// <summary>
        /// Stages new outlines in _createdControlLines. Without a snapshot it copies each owned
        /// outline and leaves the originals; with one it deletes the owned outlines and inserts one
        /// per stored FaceInfo. It then commits, empties the owned list, replaces persistent data
        /// with wrappers of the new outlines and expires the solution, so OnVolatileDataCollected
        /// adopts them.
        /// </summary>
        public void RecreateTeklaPolylines()
        {
            _createdControlLines.Clear();
            if (_currentLines.Count == 0)
            {
                foreach (var l in _currentControlLines)
                {
                    var controlPolyLine = NewControlPolyline(l);
                    _createdControlLines.Add(controlPolyLine);
                }
            }
            else
            {
                foreach (var l in _currentControlLines)
                    l.Delete();
                foreach (var l in _currentLines)
                {
                    var controlPolyLine = NewControlPolyline(l.Polygon, l.FatherInfo);
                    _createdControlLines.Add(controlPolyLine);
                }
            }
            ModelInteractor.CommitChanges();
            // Clearing here means the next collection computes no dead lines from the old owners.
            _currentControlLines.Clear();
            base.PersistentData.Clear();
            base.SetPersistentData(_createdControlLines.Select(l=> new TeklaPolylineGoo(l)).ToList());
            this.ExpireSolution(true);
        }
        /// <summary>
        /// Builds a Polycurve from the picked points and records the picked object as father.
        /// </summary>
        public TeklaModel.ModelObject NewControlPolyline(PickFaceInput faceInput)
        {
            return NewControlPolyline(new TeklaGeo.Polycurve(new TeklaGeo.PolyLine(faceInput.Polygon)), faceInput.MO);
        }
        public TeklaModel.ModelObject NewControlPolyline(TeklaGeo.PolyLine polyLine, MOInfo father)
        {
            return NewControlPolyline(new TeklaGeo.Polycurve(polyLine), father);
        }
        /// <summary>
        /// Copies an existing ControlPolycurve, carrying over its father property; any other object
        /// type yields null.
        /// </summary>
        public TeklaModel.ModelObject NewControlPolyline(TeklaModel.ModelObject controlPolyLine)
        {
            if (controlPolyLine is TeklaModel.ControlPolycurve)
            {
                MOInfo info = null;
                string infoString = null;
                if (controlPolyLine.GetDynamicStringProperty(FatherInfoAttributeName, ref infoString))
                    info = MOInfo.Parse(infoString);
                return NewControlPolyline((controlPolyLine as TeklaModel.ControlPolycurve).Geometry, info);
            }
            return null;
        }
        /// <summary>
        /// A null father stays null instead of being wrapped in MOInfo.
        /// </summary>
        public TeklaModel.ModelObject NewControlPolyline(TeklaGeo.Polycurve polyCurve, TeklaModel.ModelObject father)
        {
            return NewControlPolyline(polyCurve, father != null ? new MOInfo(father) : null);
        }
        /// <summary>
        /// Every overload ends here: a yellow, solid-line ControlPolycurve is inserted with the
        /// given geometry, and the father string is attached only when a father is given. No commit
        /// is made here; callers commit.
        /// </summary>
        public TeklaModel.ModelObject NewControlPolyline(TeklaGeo.Polycurve polyCurve, MOInfo father)
        {
            var controlPolyLine = new TeklaModel.ControlPolycurve();
            controlPolyLine.Color = TeklaModel.ControlObjectColorEnum.YELLOW;
            controlPolyLine.LineType = TeklaModel.ControlObjectLineType.SolidLine;
            controlPolyLine.Geometry = polyCurve;
            controlPolyLine.Insert();
            if (father != null)
                controlPolyLine.SetDynamicStringProperty(FatherInfoAttributeName, father.GetMOInfoString());
            return controlPolyLine;
        }
        /// <summary>
        /// Restores snapshot pairs indexed 0, 1, 2 and so on until a TeklaPolylines entry is
        /// missing, takes the owned outlines from persistent data, and recreates them unless an
        /// archive message equals the external trigger string. With no Tekla connection only the
        /// base data is read, and any exception returns the base result.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            bool rr = this.BaseRead(reader);
            if (!ModelInteractor.IsConnected())
                return rr;
            try
            {
                string lineString = null, infoString = null;
                for (int i = 0; reader.TryGetString("TeklaPolylines", i, ref lineString); i++)
                {
                    // The father info is read under the same index as its polyline.
                    reader.TryGetString("TeklaFaceFatherInfos", i, ref infoString);
                    // A malformed polyline string parses to a null Polygon.
                    _currentLines.Add(new FaceInfo() { Polygon = ParseLineString(lineString), FatherInfo = MOInfo.Parse(infoString) });
                }
                _currentControlLines = this.PersistentData.Where(d => d != null).Select(d => d.Value).ToList();
                if (!reader.Archive.Messages.Select(m => m.Message).Contains(TeklaModelObjectParam._externalTriggerString))
                    RecreateTeklaPolylines();
            }
            catch
            {
                return rr;
            }
            return rr;
        }
        /// <summary>
        /// Writes one TeklaPolylines and one TeklaFaceFatherInfos entry per snapshot item under the
        /// same index; a missing father writes a null string.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            bool wr = this.BaseWrite(writer);
            for (int i = 0; i < _currentLines.Count; i++)
            {
                writer.SetString("TeklaPolylines", i, GetLineString(_currentLines[i].Polygon));
                writer.SetString("TeklaFaceFatherInfos", i, _currentLines[i].FatherInfo?.GetMOInfoString());
            }

            return wr;
        }
        /// <summary>
        /// Flattens points to invariant-culture "x;y;z;" triples, e.g. (0,0,0) and (1000,500,0)
        /// give "0;0;0;1000;500;0;".
        /// </summary>
        private string GetLineString(TeklaGeo.PolyLine line)
        {
            var builder = new StringBuilder();
            foreach (var point in line.Points.Cast<TeklaGeo.Point>())
            {
                builder.Append(point.X.ToString(CultureInfo.InvariantCulture) + ";" + point.Y.ToString(CultureInfo.InvariantCulture) + ";" + point.Z.ToString(CultureInfo.InvariantCulture) + ";");
            }
            return builder.ToString();
        }
        private TeklaGeo.PolyLine ParseLineString(string lineString)
        {
            if (lineString == null)
                return null;
            // Empty entries are dropped, so the trailing separator adds nothing; the example above
            // yields six entries.
            var pointCoords = lineString.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // At least two points and whole triples are required; a string of 4 or 7 numbers
            // returns null.
            if (pointCoords.Length < 6 || pointCoords.Length % 3 != 0)
                return null;
            var points = new List<TeklaGeo.Point>(); 
            for (int i = 0; i < pointCoords.Length; i+=3)
            {
                var point = new TeklaGeo.Point(double.Parse(pointCoords[i], CultureInfo.InvariantCulture), double.Parse(pointCoords[i + 1], CultureInfo.InvariantCulture), double.Parse(pointCoords[i + 2], CultureInfo.InvariantCulture));
                points.Add(point);
            }
            return new TeklaGeo.PolyLine(points);
        }
        /// <summary>
        /// Picks one face; fewer than two points cancels. The outline is closed by appending a copy
        /// of its first point, inserted and committed, and staged alone in _createdControlLines so
        /// the next collection adopts it.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_Goo<TeklaModel.ModelObject> value)
        {
            var faceInput = PickerHelper.GetFaceFromTekla(this, null);
            if (faceInput == null || faceInput.Polygon == null || faceInput.Polygon.Count < 2)
                return GH_GetterResult.cancel;
            faceInput.Polygon.Add(new TeklaGeo.Point(faceInput.Polygon[0]));
            var control = NewControlPolyline(faceInput);
            ModelInteractor.CommitChanges();
            _createdControlLines.Clear();
            _createdControlLines.Add(control);
            value = new TeklaPolylineGoo(control);
            return GH_GetterResult.success;

        }
        /// <summary>
        /// Like Prompt_Singular for several faces: entries that are null or have under two points
        /// are skipped, each kept face is closed, inserted and committed in turn, and the result is
        /// cancel when none qualified.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Goo<TeklaModel.ModelObject>> values)
        {
            var faceInputs = PickerHelper.GetFacesFromTekla(this, null);
            if (faceInputs == null)
            {
                return GH_GetterResult.cancel;
            }
            else
            {
                _createdControlLines.Clear();
                var cancelled = true;
                values = new List<GH_Goo<TeklaModel.ModelObject>>();
                foreach (var faceInput in faceInputs.Where(i=>i!=null && i.Polygon.Count >= 2))
                {
                    cancelled = false;
                    faceInput.Polygon.Add(new TeklaGeo.Point(faceInput.Polygon[0]));
                    var control = NewControlPolyline(faceInput);
                    ModelInteractor.CommitChanges();
                    _createdControlLines.Add(control);
                    values.Add(new TeklaPolylineGoo(control));
                }
                return cancelled ? GH_GetterResult.cancel : GH_GetterResult.success;
            }
        }
        /// <summary>
        /// Listed in the primary exposure group, unlike the tertiary control-object parameters.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ParamFace;
            }
        }
    }
}
