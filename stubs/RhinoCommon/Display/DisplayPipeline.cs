// Stand-in for RhinoCommon's Rhino.Display.DisplayPipeline: a viewport's drawing calls; nothing is drawn here.
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
    /// <summary>
    /// Every draw call here has an empty body, so nothing is drawn, unlike RhinoCommon, where these
    /// calls draw into the viewport being redrawn.
    /// </summary>
    public class DisplayPipeline
    {
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) { }
        public void DrawLine(Line line, Color color, int thickness) { }
        public void DrawArc(Arc arc, Color color, int thickness) { }
        public void DrawCircle(Circle circle, Color color, int thickness) { }
        public void DrawCurve(Curve curve, Color color, int thickness) { }
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color, int thickness) { }
        public void DrawPolygon(IEnumerable<Point3d> polygon, Color color, bool filled) { }
        public void DrawMeshWires(Mesh mesh, Color color) { }
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { }
    }
}
