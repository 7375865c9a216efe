/*
 * Draws dimension marks in the Tekla views. Each solve iteration turns one start and end point
 * into a polyline and a text label. The polyline runs from the start point out to the offset mark
 * line and back to the end point, and the label gives the distance at the middle of the mark.
 * Lines and texts collect in two lists until DrawInTekla draws them, records the drawn ids in
 * _ids, and empties both lists.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using GTLink.Tools;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Color = System.Drawing.Color;
using GeometryColor = Tekla.Structures.Model.UI.Color;
using GraphicPolyLine = Tekla.Structures.Model.UI.GraphicPolyLine;

namespace GTLink.Components
{
    /// <summary>
    /// Draws a dimension between two points in the Tekla views: a line offset along the mark direction, its two
    /// extension lines and the distance (mm) in the middle.
    /// </summary>
    public class DistanceDisplayComponent : DisplayBaseComponent
    {
        /// <summary>
        /// Filled by SolveInstance, one entry per iteration, and emptied by DrawInTekla.
        /// </summary>
        private readonly List<GraphicPolyLine> _linesToDraw = new List<GraphicPolyLine>();
        private readonly List<GraphicText> _textsToDraw = new List<GraphicText>();

        public DistanceDisplayComponent() : base(ParamInfos.DistanceDisplayComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(ParamInfos.StartPoint.Name, ParamInfos.StartPoint.NickName, ParamInfos.StartPoint.Description, GH_ParamAccess.item);
            pManager.AddPointParameter(ParamInfos.EndPoint.Name, ParamInfos.EndPoint.NickName, ParamInfos.EndPoint.Description, GH_ParamAccess.item);
            // The offset defaults to 0, which puts the mark line on the measured segment itself.
            pManager.AddNumberParameter(ParamInfos.DistanceMarkOffset.Name, ParamInfos.DistanceMarkOffset.NickName, ParamInfos.DistanceMarkOffset.Description, GH_ParamAccess.item, 0);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddVectorParameter(ParamInfos.DistanceMarkDirection.Name, ParamInfos.DistanceMarkDirection.NickName, ParamInfos.DistanceMarkDirection.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddColourParameter(ParamInfos.DisplayColor.Name, ParamInfos.DisplayColor.NickName, ParamInfos.DisplayColor.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Point startArg = null, endArg = null;
            // An iteration without both points adds nothing.
            if (!DA.GetData(ParamInfos.StartPoint.Name, ref startArg) || !DA.GetData(ParamInfos.EndPoint.Name, ref endArg))
                return;
            Point3d start = startArg.Value, end = endArg.Value;
            double offset = 0;
            DA.GetData(ParamInfos.DistanceMarkOffset.Name, ref offset);

            // The mark goes sideways (in plan) from the measured line unless a direction is given
            GH_Vector directionArg = null;
            Vector3d direction = DA.GetData(ParamInfos.DistanceMarkDirection.Name, ref directionArg) ? directionArg.Value : Vector3d.Zero;
            // Unitize fails on a zero vector, which is what a missing direction input gives.
            if (!direction.Unitize())
            {
                // The default is horizontal and at right angles to the measured line. For example,
                // start (0,0,0) and end (10,0,0) give (10,0,0) × Z = (0,−10,0), unitized to
                // (0,−1,0).
                direction = Vector3d.CrossProduct(end - start, Vector3d.ZAxis);
                // A vertical or zero-length segment is parallel to Z, so the cross product is zero
                // and the X axis is used instead.
                if (!direction.Unitize())
                    direction = Vector3d.XAxis;
            }

            GH_Colour colorArg = null;
            // Without a colour input the mark is drawn in grey.
            Color color = DA.GetData(ParamInfos.DisplayColor.Name, ref colorArg) ? colorArg.Value : Color.FromArgb(90, 90, 90);
            var teklaColor = new GeometryColor(color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0);

            Point3d markStart = start + direction * offset, markEnd = end + direction * offset;
            // These four points form the whole mark in one polyline: the first extension line, the
            // mark line, and the second extension line.
            var points = new[] { start, markStart, markEnd, end }.Select(GeometryHelper.GetTeklaPoint).ToList();
            _linesToDraw.Add(new GraphicPolyLine(new Tekla.Structures.Geometry3d.PolyLine(points), teklaColor, 1, GraphicPolyLine.LineType.Solid));

            // The label sits halfway along the mark line, not along the measured segment.
            var middle = GeometryHelper.GetTeklaPoint(markStart + (markEnd - markStart) * 0.5);
            // The Rhino distance is multiplied by GeometryHelper.Scale. The "0.#" format keeps at
            // most one decimal, so 1234.56 shows as "1234.6" and 1200 shows as "1200".
            double distance = start.DistanceTo(end) * GeometryHelper.Scale;
            _textsToDraw.Add(new GraphicText(middle, distance.ToString("0.#"), teklaColor));
        }

        protected override void DrawInTekla(CancellationToken cancellationToken)
        {
            // Holds the id of the last polyline drawn, which the text ids are counted from.
            int id = 0;
            foreach (var line in _linesToDraw)
            {
                if (cancellationToken.IsCancellationRequested) break;
                // Each drawn polyline's id is kept in _ids.
                id = _drawer.DrawPolyLine(line);
                _ids.Add(id);
            }

            // As in Text Display, the texts drawn take the ids just below the last polyline's
            for (int i = 0; i < _textsToDraw.Count && !cancellationToken.IsCancellationRequested; i++)
            {
                var text = _textsToDraw[i];
                _drawer.DrawText(text.Location, text.Text, text.Color);
                // For example, if the last polyline id is 57, texts 0 and 1 are recorded as 56 and
                // 55. If no polyline was drawn, id stays 0 and the texts get −1, −2 and so on.
                _ids.Add(id - 1 - i);
            }

            // Both lists are cleared even after a cancel, so undrawn items are dropped.
            _linesToDraw.Clear();
            _textsToDraw.Clear();
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Properties.Resources.DistanceDisplayGray;
    }
}
