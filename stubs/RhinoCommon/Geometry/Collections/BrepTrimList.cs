// Stand-in for RhinoCommon's Rhino.Geometry.Collections.BrepTrimList: the trims of a brep loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Collections
{
    public class BrepTrimList : IEnumerable<BrepTrim>
    {
        readonly List<BrepTrim> trims;

        internal BrepTrimList(IEnumerable<BrepTrim> trims) { this.trims = trims.ToList(); }

        public int Count => trims.Count;
        public BrepTrim this[int index] => trims[index];

        public IEnumerator<BrepTrim> GetEnumerator() => trims.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
