// Stand-in for RhinoCommon's Rhino.Geometry.Curve: a curve over the parameter range Domain. Questions about its shape
// (planar, linear, an arc, a polyline) are answered from points sampled along each of its smooth spans.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public abstract class Curve : GeometryBase
    {
        /// <summary>The model tolerance the stand-in assumes (Rhino's default for millimetres).</summary>
        internal const double DefaultTolerance = 0.001;

        public abstract Interval Domain { get; }
        public abstract Point3d PointAt(double t);
        public abstract bool Reverse();

        public Point3d PointAtStart => PointAt(Domain.T0);
        public Point3d PointAtEnd => PointAt(Domain.T1);
        public Vector3d TangentAtStart => Tangent(Domain.T0);
        public virtual bool IsClosed
        {
            get
            {
                double tolerance = Floor(0);
                var start = PointAtStart;
                return start.DistanceTo(PointAtEnd) <= tolerance && SamplePoints().Any(p => p.DistanceTo(start) > tolerance);
            }
        }

        public virtual bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            return false;
        }

        public bool IsPolyline() => TryGetPolyline(out _);

        public bool IsLinear(double tolerance = 0)
        {
            var start = PointAtStart;
            var direction = PointAtEnd - start;
            if (!direction.Unitize()) return false;
            tolerance = Floor(tolerance);
            return SamplePoints().All(p => ((p - start) - ((p - start) * direction) * direction).Length <= tolerance);
        }

        /// <summary>The plane the curve lies in (its normal follows the curve's turning sense); a straight curve lies in many.</summary>
        public bool TryGetPlane(out Plane plane, double tolerance = DefaultTolerance)
        {
            var points = SamplePoints();
            plane = default;
            var normal = PolygonMath.Normal(points);
            if (normal.IsZero)
            {
                var direction = points.Select(p => p - points[0]).OrderByDescending(v => v.Length).First();
                if (!direction.Unitize()) return false;
                plane = new Plane(points[0], direction, Vector3d.Perpendicular(direction));
                return true;
            }
            var candidate = new Plane(points[0], normal);
            plane = candidate;
            tolerance = Floor(tolerance);
            return points.All(p => Math.Abs(candidate.ToLocal(p).Z) <= tolerance);
        }

        public bool IsPlanar(double tolerance = DefaultTolerance) => TryGetPlane(out _, tolerance);

        public bool IsInPlane(Plane testPlane, double tolerance = DefaultTolerance)
        {
            tolerance = Floor(tolerance);
            return SamplePoints().All(p => Math.Abs(testPlane.ToLocal(p).Z) <= tolerance);
        }

        /// <summary>The arc the curve follows, if every sampled point is on it within tolerance.</summary>
        public bool TryGetArc(out Arc arc, double tolerance = 0)
        {
            var d = Domain;
            tolerance = Floor(tolerance);
            var start = PointAtStart;
            bool closed = start.DistanceTo(PointAtEnd) <= tolerance;
            arc = closed ? new Arc(start, PointAt(d.T0 + d.Length / 3), PointAt(d.T0 + 2 * d.Length / 3)) : new Arc(start, PointAt(d.Mid), PointAtEnd);
            if (!(arc.Radius > 0)) return false;
            if (closed) arc = new Arc(arc.Plane, arc.Radius, new Interval(0, 2 * Math.PI));
            var found = arc;
            return SamplePoints().All(p => Math.Abs(found.Plane.ToLocal(p).Z) <= tolerance && Math.Abs(p.DistanceTo(found.Center) - found.Radius) <= tolerance);
        }

        public bool TryGetCircle(out Circle circle, double tolerance = 0)
        {
            bool isCircle = TryGetArc(out Arc arc, tolerance) && arc.IsCircle;
            circle = isCircle ? new Circle(arc) : default;
            return isCircle;
        }

        /// <summary>A polyline through the curve; only tolerance (the largest distance from the curve) is honoured.</summary>
        public PolylineCurve ToPolyline(int mainSegmentCount, int subSegmentCount, double maxAngleRadians, double maxChordLengthRatio,
            double maxAspectRatio, double tolerance, double minEdgeLength, double maxEdgeLength, bool keepStartPoint) =>
            new PolylineCurve(ApproximateParameters(tolerance).Select(PointAt));

        /// <summary>A polyline through the curve; only tolerance (the largest distance from the curve) is honoured.</summary>
        public PolylineCurve ToPolyline(double tolerance, double angleTolerance, double minimumLength, double maximumLength) =>
            new PolylineCurve(ApproximateParameters(tolerance).Select(PointAt));

        /// <summary>Points that split the curve into segmentCount parts of equal length; a closed curve doesn't repeat its start.</summary>
        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            var ts = ApproximateParameters(DefaultTolerance / 10);
            var lengths = new List<double> { 0 };
            for (int i = 1; i < ts.Count; i++) lengths.Add(lengths[i - 1] + PointAt(ts[i]).DistanceTo(PointAt(ts[i - 1])));
            double total = lengths[lengths.Count - 1];
            int last = IsClosed || !includeEnds ? segmentCount - 1 : segmentCount;
            var result = new List<double>();
            for (int k = includeEnds ? 0 : 1, j = 1; k <= last; k++)
            {
                double target = total * k / segmentCount;
                while (j < ts.Count - 1 && lengths[j] < target) j++;
                double span = lengths[j] - lengths[j - 1];
                result.Add(span > 0 ? ts[j - 1] + (ts[j] - ts[j - 1]) * (target - lengths[j - 1]) / span : ts[j - 1]);
            }
            points = result.Select(PointAt).ToArray();
            return result.ToArray();
        }

        /// <summary>The next parameter after t0 (up to t1) where the curve's direction changes abruptly. As a "locus" test,
        /// the end of the domain counts too when the curve is open or turns abruptly at its seam.</summary>
        public bool GetNextDiscontinuity(Continuity continuityType, double t0, double t1, out double t)
        {
            var d = Domain;
            double h = 1e-7 * d.Length;
            foreach (var s in Spans().Where(s => s > t0 && s <= t1))
            {
                var before = PointAt(s) - PointAt(s - h);
                var after = s < d.T1 ? PointAt(s + h) - PointAt(s) : IsClosed ? PointAt(d.T0 + h) - PointAt(d.T0) : Vector3d.Zero;
                if (!before.Unitize() || !after.Unitize() || before * after < 1 - 1e-8)
                {
                    t = s;
                    return true;
                }
            }
            t = RhinoMath.UnsetValue;
            return false;
        }

        /// <summary>Joins curves whose ends meet (within joinTolerance) into chains, reversing curves where needed.</summary>
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance = 2 * DefaultTolerance)
        {
            var open = inputCurves.Where(c => c != null).Select(c => (Curve)c.Duplicate()).ToList();
            var result = new List<Curve>();
            while (open.Count > 0)
            {
                var chain = new List<Curve> { open[0] };
                open.RemoveAt(0);
                for (bool grown = true; grown && !Near(chain[0].PointAtStart, chain[chain.Count - 1].PointAtEnd);)
                {
                    grown = false;
                    for (int i = 0; i < open.Count && !grown; i++)
                    {
                        var c = open[i];
                        Point3d start = chain[0].PointAtStart, end = chain[chain.Count - 1].PointAtEnd;
                        bool atEnd = Near(c.PointAtStart, end) || Near(c.PointAtEnd, end);
                        if (!atEnd && !Near(c.PointAtEnd, start) && !Near(c.PointAtStart, start)) continue;
                        if (atEnd ? !Near(c.PointAtStart, end) : !Near(c.PointAtEnd, start)) c.Reverse();
                        if (atEnd) chain.Add(c);
                        else chain.Insert(0, c);
                        open.RemoveAt(i);
                        grown = true;
                    }
                }
                if (chain.Count == 1) result.Add(chain[0]);
                else
                {
                    var joined = new PolyCurve();
                    foreach (var c in chain) joined.Append(c);
                    result.Add(joined);
                }
            }
            return result.ToArray();

            bool Near(Point3d a, Point3d b) => a.DistanceTo(b) <= joinTolerance;
        }

        internal override IEnumerable<Point3d> ExtentPoints() => SamplePoints();

        /// <summary>The unit direction of the curve at t (from a short chord; subclasses may know it exactly).</summary>
        internal virtual Vector3d Tangent(double t)
        {
            var d = Domain;
            double h = 1e-7 * d.Length;
            var v = PointAt(Math.Min(d.T1, t + h)) - PointAt(Math.Max(d.T0, t - h));
            v.Unitize();
            return v;
        }

        /// <summary>The parameters that split the curve into smooth spans, domain ends included.</summary>
        internal virtual double[] Spans() => new[] { Domain.T0, Domain.T1 };

        /// <summary>Eight evenly spaced points on every span, and the end.</summary>
        internal List<Point3d> SamplePoints()
        {
            var spans = Spans();
            var points = new List<Point3d>();
            for (int i = 0; i + 1 < spans.Length; i++)
                for (int j = 0; j < 8; j++) points.Add(PointAt(spans[i] + (spans[i + 1] - spans[i]) * j / 8));
            points.Add(PointAt(spans[spans.Length - 1]));
            return points;
        }

        /// <summary>Parameters of a polyline that stays within tolerance of the curve (each span halved until it does).</summary>
        internal List<double> ApproximateParameters(double tolerance)
        {
            tolerance = Math.Max(tolerance > 0 ? tolerance : DefaultTolerance, Floor(0));
            var spans = Spans();
            var result = new List<double> { spans[0] };
            for (int i = 0; i + 1 < spans.Length; i++) Refine(spans[i], spans[i + 1], tolerance, 0, result);
            return result;
        }

        void Refine(double a, double b, double tolerance, int depth, List<double> result)
        {
            Point3d pa = PointAt(a), pb = PointAt(b);
            if (depth >= 10 || new[] { 0.25, 0.5, 0.75 }.All(f => PolygonMath.DistanceToSegment(PointAt(a + f * (b - a)), pa, pb) <= tolerance))
            {
                result.Add(b);
                return;
            }
            Refine(a, 0.5 * (a + b), tolerance, depth + 1, result);
            Refine(0.5 * (a + b), b, tolerance, depth + 1, result);
        }

        /// <summary>A tolerance no smaller than the rounding noise of the curve's coordinates.</summary>
        double Floor(double tolerance)
        {
            var box = new BoundingBox(SamplePoints());
            return Math.Max(tolerance, 1e-9 * (1 + (box.Max - box.Min).Length + (box.Min - Point3d.Origin).Length));
        }
    }
}
