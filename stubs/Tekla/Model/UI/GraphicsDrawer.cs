// Stand-in for Tekla Structures' temporary graphics (GraphicsDrawer, GraphicPolyLine, Mesh): what is drawn is kept
// as the views show it (StandIn.Views); each drawn item gets new ids, a mesh one for each triangle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model.UI
{
    public class GraphicsDrawer
    {
        public int DrawPolyLine(GraphicPolyLine polyLine) => Views.Draw(1, polyLine.ToString());

        public int DrawMeshSurface(Mesh mesh, Color color) =>
            Views.Draw(mesh.Triangles.Count / 3, $"Mesh {mesh.Triangles.Count / 3} triangles {Points(mesh.Points)} Color={color}");

        public int DrawText(Point location, string text, Color color) =>
            Views.Draw(1, $"Text {TeklaHost.Simple(text, false)} {TeklaHost.Simple(location, false)} Color={color}");

        public bool RemoveTemporaryGraphicsObjects(List<int> ids)
        {
            Views.Remove(ids);
            return true;
        }

        internal static string Points(IEnumerable points) =>
            "[" + string.Join("; ", points.Cast<Point>().Select(p => TeklaHost.Simple(p, false))) + "]";
    }

    public class GraphicPolyLine
    {
        public enum LineType
        {
            Solid,
            DASHDOT
        }

        private readonly PolyLine _polyLine;
        private readonly Color _color;
        private readonly int _width;
        private readonly LineType _type;

        public GraphicPolyLine(PolyLine polyLine, Color color, int width, LineType type)
        {
            _polyLine = polyLine;
            _color = color;
            _width = width;
            _type = type;
        }

        public override string ToString() =>
            $"PolyLine {GraphicsDrawer.Points(_polyLine.Points)} Color={_color} Width={_width} Type={_type}";
    }

    public class Mesh
    {
        /// <summary>
        /// The lines argument is dropped in this stub, so a mesh's edge lines are never kept or
        /// drawn, unlike Tekla's Mesh, which keeps them.
        /// </summary>
        public Mesh(ArrayList points, ArrayList triangles, ArrayList lines)
        {
            Points = points ?? new ArrayList();
            Triangles = triangles ?? new ArrayList();
        }

        internal ArrayList Points { get; }

        public ArrayList Triangles { get; }
    }
}
