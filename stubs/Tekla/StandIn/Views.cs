// Part of the Tekla Structures stand-in: what Tekla's model views show besides the model, that is the temporary
// graphics drawn in them (GraphicsDrawer) and the temporary colours of objects (ModelObjectVisualization), kept so
// that the host program can list them. Each drawn item takes the next ids counting down, so the items drawn after a
// polyline have the ids just below its id.
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.StandIn
{
    public static class Views
    {
        private static readonly List<KeyValuePair<int[], string>> _drawn = new List<KeyValuePair<int[], string>>();
        private static readonly SortedDictionary<int, string> _colors = new SortedDictionary<int, string>();
        private static int _nextId;

        /// <summary>Keeps an item that takes this many ids; returns the first of them.</summary>
        internal static int Draw(int idCount, string item)
        {
            lock (_drawn)
            {
                int[] ids = Enumerable.Range(1, idCount).Select(i => _nextId - i).ToArray();
                _nextId -= idCount;
                if (idCount > 0)
                    _drawn.Add(new KeyValuePair<int[], string>(ids, item));
                return ids.FirstOrDefault();
            }
        }

        internal static void Remove(IEnumerable<int> ids)
        {
            lock (_drawn)
                _drawn.RemoveAll(d => d.Key.Intersect(ids).Any());
        }

        internal static void SetColor(IEnumerable<int> objectIds, string color)
        {
            lock (_drawn)
                foreach (int id in objectIds)
                    _colors[id] = color;
        }

        internal static void ClearColors()
        {
            lock (_drawn)
                _colors.Clear();
        }

        /// <summary>What the views show: each drawn item in the order drawn, then each coloured object (#ID and colour).</summary>
        public static IList<string> Shown()
        {
            lock (_drawn)
                return _drawn.Select(d => d.Value).Concat(_colors.Select(c => $"Color #{c.Key} {c.Value}")).ToList();
        }
    }
}
