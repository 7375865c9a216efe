// Stand-in for Tekla Structures' Tekla.Structures.Solid faces: a face of a solid is its loops (the outer one first,
// then the holes), each loop its vertices.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    public class Face
    {
        private readonly List<Loop> _loops;

        internal Face(IEnumerable<IEnumerable<Point>> loops)
        {
            _loops = loops.Select(l => new Loop(l)).ToList();
        }

        public LoopEnumerator GetLoopEnumerator() => new LoopEnumerator(_loops);
    }

    public class Loop
    {
        private readonly List<Point> _vertices;

        internal Loop(IEnumerable<Point> vertices)
        {
            _vertices = vertices.ToList();
        }

        public VertexEnumerator GetVertexEnumerator() => new VertexEnumerator(_vertices);
    }
}
