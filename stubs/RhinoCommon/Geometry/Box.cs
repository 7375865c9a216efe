// Stand-in for RhinoCommon's Rhino.Geometry.Box: a box spanning intervals along a plane's axes.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public struct Box
    {
        public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize) { Plane = basePlane; X = xSize; Y = ySize; Z = zSize; }

        /// <summary>The smallest box aligned to basePlane that holds all the points.</summary>
        public Box(Plane basePlane, IEnumerable<Point3d> points) : this()
        {
            Plane = basePlane;
            var local = points.Select(p => basePlane.ToLocal(p)).ToList();
            if (local.Count == 0) return;
            X = new Interval(local.Min(p => p.X), local.Max(p => p.X));
            Y = new Interval(local.Min(p => p.Y), local.Max(p => p.Y));
            Z = new Interval(local.Min(p => p.Z), local.Max(p => p.Z));
        }

        public Plane Plane { get; set; }
        public Interval X { get; set; }
        public Interval Y { get; set; }
        public Interval Z { get; set; }
        public Point3d Center => Plane.PointAt(X.Mid, Y.Mid, Z.Mid);

        /// <summary>The eight corners: the four at Z.T0 counterclockwise from (X.T0, Y.T0), then the four at Z.T1.</summary>
        public Point3d[] GetCorners()
        {
            var box = this;
            return new[] { Z.T0, Z.T1 }.SelectMany(z => new[]
            {
                box.Plane.PointAt(box.X.T0, box.Y.T0, z), box.Plane.PointAt(box.X.T1, box.Y.T0, z),
                box.Plane.PointAt(box.X.T1, box.Y.T1, z), box.Plane.PointAt(box.X.T0, box.Y.T1, z)
            }).ToArray();
        }

        public bool Transform(Transform xform)
        {
            var plane = Plane;
            var o = xform.Apply(plane.Origin);
            double sx = (xform.Apply(plane.PointAt(1, 0)) - o).Length, sy = (xform.Apply(plane.PointAt(0, 1)) - o).Length;
            double sz = (xform.Apply(plane.PointAt(0, 0, 1)) - o).Length;
            if (!plane.Transform(xform)) return false;
            Plane = plane;
            X = new Interval(X.T0 * sx, X.T1 * sx);
            Y = new Interval(Y.T0 * sy, Y.T1 * sy);
            Z = new Interval(Z.T0 * sz, Z.T1 * sz);
            return true;
        }
    }
}
