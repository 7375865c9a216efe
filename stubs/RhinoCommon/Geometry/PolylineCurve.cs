// Stand-in for RhinoCommon's Rhino.Geometry.PolylineCurve: a polyline as a curve; parameter i is the i-th point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public class PolylineCurve : Curve
    {
        List<Point3d> points;

        public PolylineCurve(IEnumerable<Point3d> points) { this.points = points.ToList(); }

        public int PointCount => points.Count;

        public override bool IsClosed => points.Count > 3 && points[0] == points[points.Count - 1];

        public override Interval Domain => new Interval(0, Math.Max(0, points.Count - 1));

        public override Point3d PointAt(double t)
        {
            if (points.Count < 2) return points.Count == 1 ? points[0] : Point3d.Unset;
            int i = Math.Max(0, Math.Min(points.Count - 2, (int)Math.Floor(t)));
            return points[i] + (t - i) * (points[i + 1] - points[i]);
        }

        public Polyline ToPolyline() => new Polyline(points);

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = ToPolyline();
            return true;
        }

        /// <summary>
        /// Reverses the point order, but the domain stays 0 to count minus 1 because Domain is
        /// computed from the count; RhinoCommon's Curve.Reverse turns a domain [a,b] into [-b,-a].
        /// </summary>
        public override bool Reverse()
        {
            points.Reverse();
            return true;
        }

        public override bool Transform(Transform xform)
        {
            points = points.Select(p => xform.Apply(p)).ToList();
            return true;
        }

        public override GeometryBase Duplicate() => new PolylineCurve(points);

        public override bool IsValidWithLog(out string log)
        {
            log = points.Count < 2 ? "A polyline needs at least two points."
                : points.All(p => p == points[0]) ? "All points of the polyline are at the same place." : string.Empty;
            return log.Length == 0;
        }

        internal override double[] Spans() => Enumerable.Range(0, Math.Max(2, points.Count)).Select(i => (double)Math.Min(i, Domain.T1)).ToArray();

        internal override Vector3d Tangent(double t)
        {
            if (points.Count < 2) return Vector3d.Zero;
            int i = Math.Max(0, Math.Min(points.Count - 2, (int)Math.Floor(t)));
            var direction = points[i + 1] - points[i];
            direction.Unitize();
            return direction;
        }
    }
}
