// Stand-in for Tekla Structures' FacetedBrepWithNormals: a FacetedBrep with a normal per vertex.
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Geometry3d
{
    public class FacetedBrepWithNormals : FacetedBrep
    {
        public IList<Vector> Normals { get; }

        public FacetedBrepWithNormals(Vector[] vertices, int[][] outerWires, Dictionary<int, int[][]> innerWires, Vector[] normals)
            : base(vertices, outerWires, innerWires)
        {
            Normals = normals.ToList();
        }
    }
}
