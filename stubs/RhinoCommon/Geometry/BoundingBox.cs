// Stand-in for RhinoCommon's Rhino.Geometry.BoundingBox: a box aligned to the world axes.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public struct BoundingBox
    {
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }

        public BoundingBox(IEnumerable<Point3d> points) : this(points, Geometry.Transform.Identity) { }

        /// <summary>The box of the points after the transform is applied to them.</summary>
        public BoundingBox(IEnumerable<Point3d> points, Transform xform)
        {
            var moved = points.Select(p => xform.Apply(p)).ToList();
            if (moved.Count == 0)
            {
                Min = new Point3d(1, 0, 0);
                Max = new Point3d(-1, 0, 0);
                return;
            }
            Min = new Point3d(moved.Min(p => p.X), moved.Min(p => p.Y), moved.Min(p => p.Z));
            Max = new Point3d(moved.Max(p => p.X), moved.Max(p => p.Y), moved.Max(p => p.Z));
        }

        public Point3d Min { get; set; }
        public Point3d Max { get; set; }
        public Point3d Center => 0.5 * (Min + Max);
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
    }
}
