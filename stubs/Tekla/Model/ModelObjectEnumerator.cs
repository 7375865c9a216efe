// Stand-in for Tekla Structures' ModelObjectEnumerator: walks a list of model objects.
using System.Collections;
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    public class ModelObjectEnumerator : IEnumerator, IEnumerable
    {
        private readonly IList<ModelObject> _objects;
        private int _index = -1;

        internal ModelObjectEnumerator(IList<ModelObject> objects)
        {
            _objects = objects;
        }

        public bool SelectInstances { get; set; } = true;

        public ModelObject Current => _index >= 0 && _index < _objects.Count ? _objects[_index] : null;

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_index < _objects.Count;

        public void Reset() => _index = -1;

        public int GetSize() => _objects.Count;

        public IEnumerator GetEnumerator() => this;
    }
}
