// Stand-in for Tekla Structures' ControlPlane: a construction plane.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ControlPlane : ModelObject
    {
        public Plane Plane { get; set; } = new Plane();

        internal override IEnumerable<Point> ExtentPoints() => new[] { Plane.Origin };
    }
}
