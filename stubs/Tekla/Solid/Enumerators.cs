// Stand-in for Tekla Structures' enumerators over a solid's faces, a face's loops and a loop's vertices.
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    public class FaceEnumerator : ListEnumerator<Face>
    {
        internal FaceEnumerator(IEnumerable<Face> faces)
            : base(faces)
        {
        }
    }

    public class LoopEnumerator : ListEnumerator<Loop>
    {
        internal LoopEnumerator(IEnumerable<Loop> loops)
            : base(loops)
        {
        }
    }

    public class VertexEnumerator : ListEnumerator<Point>
    {
        internal VertexEnumerator(IEnumerable<Point> vertices)
            : base(vertices)
        {
        }
    }

    /// <summary>The walk over a list shared by the three enumerators.</summary>
    public abstract class ListEnumerator<T> : IEnumerator
    {
        private readonly List<T> _items;
        private int _index = -1;

        internal ListEnumerator(IEnumerable<T> items)
        {
            _items = new List<T>(items);
        }

        public T Current => _items[_index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;
    }
}
