// Stand-in for Tekla Structures' ModelObjectEnumerator: walks copies of model objects read from the model.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class ModelObjectEnumerator : IEnumerator, IEnumerable
    {
        private readonly IList<ModelObject> _objects;
        private int _index = -1;

        /// <summary>Walks copies of the objects, so that changing them changes nothing in the model.</summary>
        internal ModelObjectEnumerator(IEnumerable<ModelObject> objects)
        {
            _objects = objects.Where(o => o != null).Select(o => o.Copy()).ToList();
        }

        /// <summary>Tekla's read-ahead of objects; nothing to read ahead here.</summary>
        public static bool AutoFetch { get; set; }

        /// <summary>
        /// Ignored in this stub, which copies every object whatever this is set to; in Tekla, false
        /// leaves the objects unselected while they are walked.
        /// </summary>
        public bool SelectInstances { get; set; } = true;

        public ModelObject Current => _index >= 0 && _index < _objects.Count ? _objects[_index] : null;

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_index < _objects.Count;

        public void Reset() => _index = -1;

        public int GetSize() => _objects.Count;

        public ModelObjectEnumerator GetEnumerator() => this;

        IEnumerator IEnumerable.GetEnumerator() => this;
    }
}
