// Stand-in for RhinoCommon's Rhino.Geometry.Point: a point as a geometry object.
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public class Point : GeometryBase
    {
        public Point(Point3d location) { Location = location; }

        public Point3d Location { get; set; }

        public override bool Transform(Transform xform)
        {
            Location = xform.Apply(Location);
            return true;
        }

        public override GeometryBase Duplicate() => new Point(Location);

        internal override IEnumerable<Point3d> ExtentPoints() => new[] { Location };
    }
}
