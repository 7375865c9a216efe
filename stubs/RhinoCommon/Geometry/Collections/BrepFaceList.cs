// Stand-in for RhinoCommon's Rhino.Geometry.Collections.BrepFaceList: the faces of a brep.
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Collections
{
    public class BrepFaceList : IEnumerable<BrepFace>
    {
        readonly List<BrepFace> faces = new List<BrepFace>();

        public int Count => faces.Count;
        public BrepFace this[int index] => faces[index];

        internal void Add(BrepFace face) => faces.Add(face);

        public IEnumerator<BrepFace> GetEnumerator() => faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
