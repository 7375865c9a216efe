// Stand-in for Tekla Structures' FacetedBrep: a polyhedral surface of vertices and faces, each face an outer wire
// of vertex indexes with optional inner wires (holes).
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Geometry3d
{
    public class FacetedBrep
    {
        public IList<Vector> Vertices { get; }
        public int[][] OuterWires { get; }
        public IDictionary<int, int[][]> InnerWires { get; }
        public IList<FacetedBrepFace> Faces { get; }

        public FacetedBrep(Vector[] vertices, int[][] outerWires, Dictionary<int, int[][]> innerWires)
        {
            Vertices = vertices.ToList();
            OuterWires = outerWires;
            InnerWires = innerWires ?? new Dictionary<int, int[][]>();
            Faces = outerWires.Select((wire, i) => new FacetedBrepFace(this, wire,
                InnerWires.TryGetValue(i, out int[][] holes) ? holes : new int[0][])).ToList();
        }
    }

    public class FacetedBrepFace
    {
        private readonly FacetedBrep _brep;

        internal FacetedBrepFace(FacetedBrep brep, int[] outerWire, int[][] holes)
        {
            _brep = brep;
            VerticeIndexes = outerWire.ToList();
            Holes = holes.Select(h => new FacetedBrepFaceHole(brep, h)).ToList();
        }

        public IList<int> VerticeIndexes { get; }
        public IList<FacetedBrepFaceHole> Holes { get; }
        public bool HasHoles => Holes.Count > 0;
        public IEnumerable<Point> Vertices => VerticeIndexes.Select(i => (Point)_brep.Vertices[i]);
    }

    public class FacetedBrepFaceHole
    {
        private readonly FacetedBrep _brep;
        private readonly int[] _indexes;

        internal FacetedBrepFaceHole(FacetedBrep brep, int[] indexes)
        {
            _brep = brep;
            _indexes = indexes;
        }

        public IEnumerable<Point> Vertices => _indexes.Select(i => (Point)_brep.Vertices[i]);
    }
}
