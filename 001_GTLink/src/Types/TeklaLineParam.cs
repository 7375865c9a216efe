/*
 * Keeps Tekla control lines in step with the lines passing through a Grasshopper param. Lines that
 * are picked in Tekla, copied from upstream or rebuilt from a saved file are inserted into the
 * model, tracked, and deleted again once they drop out. The state is shared by three lists:
 * freshly inserted lines waiting to be adopted, the lines the param owns now, and their plain
 * geometry for saving. Model changes are followed by ModelInteractor.CommitChanges.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Drawing;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using GTLink.Properties;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Types
{
    /// <summary>
    /// Provides a Grasshopper param for Tekla lines.
    /// </summary>
    public class TeklaLineParam : TeklaModelObjectParam
    {
        /// <summary>
        /// Filled by Prompt_Singular, Prompt_Plural and RecreateTeklaLines; if it is non-empty, the
        /// next OnVolatileDataCollected adopts these lines as the owned set and then empties it.
        /// </summary>
        private List<ControlLine> _createdControlLines = new List<ControlLine>();
        private List<ControlLine> _currentControlLines = new List<ControlLine>();
        /// <summary>
        /// Geometry of the owned lines, refreshed after each collection, written under "TeklaLines"
        /// and used by RecreateTeklaLines after loading.
        /// </summary>
        private List<LineSegment> _currentLines = new List<LineSegment>();

        public TeklaLineParam() : base(ParamInfos.LineParam, new[] { typeof(ControlLine) }) { }

        public override void CreateAttributes()
        {
            m_attributes = new TeklaLineParamAttributes(this);
        }

        protected override GH_Goo<ModelObject> InstantiateT()
        {
            // Values cast into this param become TeklaLineGoo, the type whose InsertedFromGoo flag
            // OnVolatileDataCollected reads.
            return new TeklaLineGoo();
        }

        public override string TypeName
        {
            get { return typeof(ControlLine).ToShortString(); }
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            foreach (var line in _currentControlLines)
                line.Delete();
            ModelInteractor.CommitChanges();

            base.RemovedFromDocument(document);
        }

        public override void DeleteObjects(bool async = true, bool clearOutput = false)
        {
            // With no sources the base behavior applies; with sources the owned lines are
            // unhighlighted and deleted directly, and async and clearOutput go unused.
            if (SourceCount == 0)
            {
                base.DeleteObjects(async, clearOutput);
            }
            else
            {
                UnHighlightObjects();
                foreach (var line in _currentControlLines)
                    line.Delete();
                ModelInteractor.CommitChanges();
            }
        }

        protected override void OnVolatileDataCollected()
        {
            base.OnVolatileDataCollected();

            if (!IsConnectedToTekla())
                return;

            // Grouping by ControlLine means a line that arrives twice is handled once; a line maps
            // to true only when its first goo is a TeklaLineGoo with InsertedFromGoo set.
            var newControlLines = m_data.AllData(true).GroupBy(d => (ControlLine)(d as GH_Goo<ModelObject>).Value).ToDictionary(g => g.Key, g => (g.First() is TeklaLineGoo && (g.First() as TeklaLineGoo).InsertedFromGoo));

            // This must run before the clear below. Lines owned until now that are no longer among
            // the inputs land here and are deleted further down.
            var recreateControlLines = _currentControlLines.Except(newControlLines.Keys).ToList();

            _currentControlLines.Clear();

            // Right after picking or RecreateTeklaLines, the fresh lines become the owned set, and
            // incoming lines flagged InsertedFromGoo are deleted as well.
            if (_createdControlLines.Any())
            {
                recreateControlLines.AddRange(
                    newControlLines.Where(p => p.Value).Select(p => p.Key));
                _currentControlLines = _createdControlLines.ToList();
                _createdControlLines.Clear();
            }
            else if (SourceCount != 0)
            {
                // With upstream sources, each unflagged line is copied into a new control line.
                // For example, input A yields copy A1; on the next solve A1 is no longer an input,
                // so it is deleted and copy A2 replaces it.
                _currentControlLines = newControlLines.Select(newLine =>
                {
                    if (newLine.Key.Identifier.IsValid())
                        newLine.Key.Select();

                    if (!newLine.Value)
                        return NewControlLine(newLine.Key);
                    else
                        return newLine.Key;
                }).ToList();
            }
            else
            {
                _currentControlLines = newControlLines.Keys.ToList();
            }

            foreach (var deleteLine in recreateControlLines)
                deleteLine.Delete();

            ModelInteractor.CommitChanges();


            // The snapshot is taken after the commit, so Write stores the geometry of the lines
            // now owned.
            _currentLines = _currentControlLines.Select(p => new LineSegment(p.Line.StartPoint, p.Line.EndPoint)).ToList();

        }

        public override IEnumerable<ModelObject> GetReferencedModelObjects()
        {
            return _currentControlLines;
        }

        public void RecreateTeklaLines()
        {
            // With no saved geometry, the owned lines are copied as they stand. Otherwise the
            // owned lines are deleted, and one new line is built for each stored segment.
            _createdControlLines.Clear();
            if (_currentLines.Count == 0)
            {
                foreach (var cline in _currentControlLines)
                {
                    var newControlLine = NewControlLine(cline);
                    _createdControlLines.Add(newControlLine);
                }
            }
            else
            {
                foreach (var cline in _currentControlLines)
                {
                    cline.Delete();
                }
                foreach (var line in _currentLines)
                {
                    var newControlLine = NewControlLine(line);
                    _createdControlLines.Add(newControlLine);
                }    
            }

            ModelInteractor.CommitChanges();

            _currentControlLines.Clear();

            // The new lines replace the persistent data and the solution expires, so the next
            // OnVolatileDataCollected finds them in _createdControlLines and adopts them.
            PersistentData.Clear();

            var d = _createdControlLines.Select(l => new TeklaLineGoo(l)).ToList();
            SetPersistentData(d);
            ExpireSolution(true);
        }

        public ControlLine NewControlLine(ControlLine controlLine)
        {
            return NewControlLine(controlLine.Line);
        }

        public ControlLine NewControlLine(Point point1, Point point2)
        {
            return NewControlLine(new LineSegment(point1, point2));
        }

        /// <summary>
        /// Inserts a solid, non-magnetic COLOR5 line with zero extension. It does not commit, so
        /// callers follow it with ModelInteractor.CommitChanges.
        /// </summary>
        public ControlLine NewControlLine(LineSegment line)
        {
            var controlLine = new ControlLine
            {
                Color = ControlLine.ControlLineColorEnum.COLOR5,
                Extension = 0,
                IsMagnetic = false,
                Line = line,
                LineType = ControlObjectLineType.SOLID
            };
            controlLine.Insert();
            return controlLine;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            bool readSuccess = BaseRead(reader);

            if (!ModelInteractor.IsConnected())
                return readSuccess;

            try
            {
                string s = null;
                int i = 0;
                // Reads indexed "TeklaLines" entries from 0 upward until one is missing, matching
                // the indices Write uses.
                while (reader.TryGetString("TeklaLines", i++, ref s))
                {
                    _currentLines.Add(ParseLineString(s));
                }

                _currentControlLines = PersistentData.Where(d => d != null).Select(d => (ControlLine)d.Value).ToList();

                // Unless the archive messages include the text held in _externalTriggerString, the
                // lines are rebuilt in the model right after loading.
                if (!reader.Archive.Messages.Select(m => m.Message).Contains(_externalTriggerString))
                    RecreateTeklaLines();
            }
            catch
            {

            }
            // A failure while reading lines, such as a non-numeric value that makes double.Parse
            // throw, is swallowed, and the base read result is returned.
            return readSuccess;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            bool writeSuccess = BaseWrite(writer);

            for (int i=0; i<_currentLines.Count; i++)
            {
                var p = _currentLines[i];
                writer.SetString("TeklaLines", i, GetLineString(p));
            }

            return writeSuccess;
        }

        private string GetLineString(LineSegment line)
        {
            var p1 = line.StartPoint;
            var p2 = line.EndPoint;
            // Writes six invariant-culture numbers joined by ';': start X, Y, Z, then end X, Y, Z.
            // A segment from (0,0,0) to (1000,0,0) gives "0;0;0;1000;0;0".
            return $"{p1.X.ToString(CultureInfo.InvariantCulture)};{p1.Y.ToString(CultureInfo.InvariantCulture)};{p1.Z.ToString(CultureInfo.InvariantCulture)};{p2.X.ToString(CultureInfo.InvariantCulture)};{p2.Y.ToString(CultureInfo.InvariantCulture)};{p2.Z.ToString(CultureInfo.InvariantCulture)}";
        }

        private LineSegment ParseLineString(string lineString)
        {
            if (lineString == null)
                return null;

            // Empty pieces are dropped, so "0;;0" yields two values; any count other than six
            // returns null.
            var pArr = lineString.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (pArr.Length != 6)
                return null;

            var p1 = new Point(double.Parse(pArr[0], CultureInfo.InvariantCulture), double.Parse(pArr[1], CultureInfo.InvariantCulture), double.Parse(pArr[2], CultureInfo.InvariantCulture));
            var p2 = new Point(double.Parse(pArr[3], CultureInfo.InvariantCulture), double.Parse(pArr[4], CultureInfo.InvariantCulture), double.Parse(pArr[5], CultureInfo.InvariantCulture));

            return new LineSegment(p1, p2);
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_Goo<ModelObject> value)
        {
            var result = PickerHelper.GetPointsFromTekla(this, Tekla.Structures.Model.UI.Picker.PickPointEnum.PICK_LINE);
            // Cancels when the pick returns nothing or fewer than two points; only the first two
            // points form the line.
            if (result == null || result.Count < 2)
                return GH_GetterResult.cancel;
            var newLine = NewControlLine(result[0], result[1]);
            ModelInteractor.CommitChanges();

            // Ensures that the picked line appears also in step right after the picking
            _createdControlLines.Clear();
            _createdControlLines.Add(newLine);
            value = new TeklaLineGoo(newLine);

            return GH_GetterResult.success;
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_Goo<ModelObject>> values)
        {
            var results = PickerHelper.GetPointGroupsFromTekla(this, Tekla.Structures.Model.UI.Picker.PickPointEnum.PICK_LINE);
            if (results == null)
                return GH_GetterResult.cancel;

            _createdControlLines.Clear();

            bool empty = true;
            values = new List<GH_Goo<ModelObject>>();
            // Groups with fewer than two points are skipped, and the result is cancel if none
            // remain; each kept group gives one line from its first two points.
            foreach (var result in results.Where(g => g.Count >= 2))
            {
                empty = false;
                var newLine = NewControlLine(result[0], result[1]);
                ModelInteractor.CommitChanges();
                _createdControlLines.Add(newLine);
                values.Add(new TeklaLineGoo(newLine));
            }
            return empty ? GH_GetterResult.cancel : GH_GetterResult.success;
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override Bitmap Icon
        {
            get { return Resources.ParamLine; }
        }
    }

    public class TeklaLineParamAttributes : TeklaModelObjectParamAttributes
    {
        public TeklaLineParamAttributes(TeklaLineParam owner) : base(owner) { }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            var param = Owner as TeklaLineParam;
            // The base handler refreshes the model objects first, and the lines are rebuilt after
            // that.
            var response = base.RespondToMouseDoubleClick(sender, e);
            param.RecreateTeklaLines();
            return response;
        }
    }
}
