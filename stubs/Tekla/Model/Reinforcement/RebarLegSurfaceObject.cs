// Stand-in for Tekla Structures' RebarLegSurfaceObject: a surface, given by its mesh, that a rebar set's bars lie in.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class RebarLegSurfaceObject : ModelObject
    {
        public RebarSet RebarSet { get; set; }
        public Part Father { get; set; }
        public FacetedBrep Polymesh { get; set; }
        public int LayerNumber { get; set; }
        public double AdditionalOffset { get; set; }
        public bool CreateHoles { get; set; }

        /// <summary>The outline of each face of the mesh.</summary>
        internal IEnumerable<List<Point>> Faces() =>
            Polymesh?.Faces.Select(f => f.Vertices.ToList()) ?? Enumerable.Empty<List<Point>>();

        internal override IEnumerable<ModelObject> HangsOn() => new ModelObject[] { RebarSet, Father };

        internal override IEnumerable<Point> ExtentPoints() => Faces().SelectMany(f => f);
    }
}
