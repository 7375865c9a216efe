/*
 * Grasshopper component that shows a curve as a temporary dash-dot polyline in Tekla. Each
 * SolveInstance call approximates one curve by vertices, limited by MaxControlPointCount and
 * ToleranceMm, and queues a GraphicPolyLine with its thickness and colour. After the solve, the
 * base class calls DrawInTekla, which draws the queue, records each id so the next solve can erase
 * it, and empties the queue.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using GTLink.Properties;
using GTLink.Tools;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Color = System.Drawing.Color;
using GeometryColor = Tekla.Structures.Model.UI.Color;
using Point = Rhino.Geometry.Point;
using Polyline = Tekla.Structures.Geometry3d.PolyLine;

namespace GTLink.Components
{
    public class PolylineDisplayComponent : DisplayBaseComponent
    {
        public PolylineDisplayComponent() : base(ParamInfos.PolylineDisplayComponent)
        {
            MaxControlPointCountVisible = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ParamInfos.Curve.Name, ParamInfos.Curve.NickName, ParamInfos.Curve.Description, GH_ParamAccess.item);

            pManager.AddIntegerParameter(ParamInfos.PolylineThickness.Name, ParamInfos.PolylineThickness.NickName, ParamInfos.PolylineThickness.Description, GH_ParamAccess.item, 4);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddColourParameter(ParamInfos.DisplayColor.Name, ParamInfos.DisplayColor.NickName, ParamInfos.DisplayColor.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Curve curve = null;
            GH_Integer thickness = null;
            GH_Colour displayColor = null;

            if (!DA.GetData(ParamInfos.Curve.Name, ref curve)) return;
            var _curve = curve.Value;

            int _thickness;
            // The registered default of 4 normally supplies a value; 1 is used only when no
            // thickness can be read.
            if (!DA.GetData(ParamInfos.PolylineThickness.Name, ref thickness))
                _thickness = 1;
            else
                _thickness = thickness.Value;

            Color color;
            // Without a colour input the polyline is drawn opaque fuchsia.
            if (!DA.GetData(ParamInfos.DisplayColor.Name, ref displayColor))
                color = Color.Fuchsia;
            else
                color = displayColor.Value;

            // Channels are scaled from 0 to 255 down to 0 to 1, so 255 becomes 1.0 and 51 becomes
            // 0.2.
            var teklaColor = new Tekla.Structures.Model.UI.Color(color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0);
            var polyLine = new Tekla.Structures.Geometry3d.PolyLine(GeometryHelper.GetCurveVertices(_curve, false, MaxControlPointCount, ToleranceMm));
            var graphicPolyLine = new Tekla.Structures.Model.UI.GraphicPolyLine(polyLine, teklaColor, _thickness, Tekla.Structures.Model.UI.GraphicPolyLine.LineType.DASHDOT);
            _polylinesToDraw.Add(graphicPolyLine);

        }
        /// <summary>
        /// Holds one polyline per SolveInstance call until DrawInTekla empties it.
        /// </summary>
        List<Tekla.Structures.Model.UI.GraphicPolyLine> _polylinesToDraw = new List<Tekla.Structures.Model.UI.GraphicPolyLine>();

        protected override void DrawInTekla(CancellationToken cancellationToken)
        {
            foreach (var polyline in _polylinesToDraw)
            {
                // Cancellation skips the remaining polylines, while those already drawn keep their
                // ids in _ids for later erasure.
                if (cancellationToken != null && cancellationToken.IsCancellationRequested) break;
                var id = _drawer.DrawPolyLine(polyline);
                _ids.Add(id);
            }
            // Because the list is cleared even after cancellation, undrawn polylines are dropped
            // rather than carried into the next solve.
            _polylinesToDraw.Clear();
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Resources.DisplayPolyline;
        
    }
}
