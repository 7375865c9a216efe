// Stand-in for Tekla Structures' SurfaceObject: a faceted surface on its father part.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class SurfaceObject : ModelObject
    {
        public FacetedBrep Polymesh { get; set; }
        public ModelObject Father { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string Class { get; set; } = string.Empty;
        public bool CreateHoles { get; set; }

        internal override IEnumerable<ModelObject> HangsOn() => new[] { Father };

        internal override IEnumerable<Point> ExtentPoints() => Polymesh?.Vertices ?? Enumerable.Empty<Point>();
    }
}
