// Stand-in for Tekla Structures' model views: the stand-in has no views, so there are none to list or redraw.
using System.Collections;
using System.Collections.Generic;

namespace Tekla.Structures.Model.UI
{
    public class View
    {
    }

    public static class ViewHandler
    {
        public static ModelViewEnumerator GetAllViews() => new ModelViewEnumerator();

        public static bool RedrawView(View view) => true;
    }

    public class ModelViewEnumerator : IEnumerator
    {
        private readonly List<View> _views = new List<View>();
        private int _index = -1;

        internal ModelViewEnumerator()
        {
        }

        public View Current => _views[_index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_index < _views.Count;

        public void Reset() => _index = -1;
    }
}
