// Stand-in for Tekla Structures' temporary graphics (GraphicsDrawer, GraphicPolyLine, Mesh): nothing is drawn here;
// each drawn item gets a new id, as it would in Tekla's views.
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model.UI
{
    public class GraphicsDrawer
    {
        private static int _lastId;

        public int DrawPolyLine(GraphicPolyLine polyLine) => Interlocked.Increment(ref _lastId);

        public int DrawMeshSurface(Mesh mesh, Color color) => Interlocked.Add(ref _lastId, mesh.Triangles.Count / 3);

        public int DrawText(Point location, string text, Color color) => Interlocked.Increment(ref _lastId);

        public bool RemoveTemporaryGraphicsObjects(List<int> ids) => true;
    }

    public class GraphicPolyLine
    {
        public enum LineType
        {
            Solid,
            DASHDOT
        }

        public GraphicPolyLine(PolyLine polyLine, Color color, int width, LineType type)
        {
        }
    }

    public class Mesh
    {
        public Mesh(ArrayList points, ArrayList triangles, ArrayList lines)
        {
            Triangles = triangles ?? new ArrayList();
        }

        public ArrayList Triangles { get; }
    }
}
