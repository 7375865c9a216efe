// Stand-in for RhinoCommon's Rhino.Geometry.PolyCurve: curves joined end to end; their domains follow one another from 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public class PolyCurve : Curve
    {
        List<Curve> segments = new List<Curve>();

        public int SegmentCount => segments.Count;

        /// <summary>
        /// This stub always returns true and adds a copy of the curve as it is, with no check.
        /// RhinoCommon's Append fails when the polycurve is closed, or when it already has segments
        /// and the new curve is closed.
        /// </summary>
        public bool Append(Curve curve)
        {
            segments.Add((Curve)curve.Duplicate());
            return true;
        }

        public bool Append(Line line) => Append(new LineCurve(line.From, line.To));

        public bool Append(Arc arc) => Append(new ArcCurve(arc));

        public Curve[] Explode() => segments.Select(s => (Curve)s.Duplicate()).ToArray();

        /// <summary>Replaces nested polycurves by their segments; true if there were any.</summary>
        public bool RemoveNesting()
        {
            bool nested = segments.Any(s => s is PolyCurve);
            foreach (var inner in segments.OfType<PolyCurve>()) inner.RemoveNesting();
            segments = segments.SelectMany(s => s is PolyCurve inner ? inner.segments : new List<Curve> { s }).ToList();
            return nested;
        }

        public override Interval Domain => new Interval(0, segments.Sum(s => s.Domain.Length));

        public override Point3d PointAt(double t)
        {
            if (segments.Count == 0) return Point3d.Unset;
            var (segment, local) = Locate(t);
            return segment.PointAt(local);
        }

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = new Polyline();
            foreach (var segment in segments)
            {
                if (!segment.TryGetPolyline(out Polyline part))
                {
                    polyline = null;
                    return false;
                }
                foreach (var p in part)
                    if (polyline.Count == 0 || p != polyline[polyline.Count - 1]) polyline.Add(p);
            }
            return segments.Count > 0;
        }

        public override bool Reverse()
        {
            segments.Reverse();
            segments.ForEach(s => s.Reverse());
            return true;
        }

        public override bool Transform(Transform xform) => segments.All(s => s.Transform(xform));

        public override GeometryBase Duplicate()
        {
            var copy = new PolyCurve();
            segments.ForEach(s => copy.Append(s));
            return copy;
        }

        internal override double[] Spans()
        {
            var spans = new List<double> { 0 };
            double offset = 0;
            foreach (var segment in segments)
            {
                double start = segment.Domain.T0;
                spans.AddRange(segment.Spans().Skip(1).Select(s => offset + s - start));
                offset += segment.Domain.Length;
            }
            return spans.Count > 1 ? spans.ToArray() : new double[] { 0, 0 };
        }

        /// <summary>The segment that parameter t falls on, and t on that segment's own domain.</summary>
        (Curve, double) Locate(double t)
        {
            double offset = 0;
            foreach (var segment in segments)
            {
                double length = segment.Domain.Length;
                if (t <= offset + length || segment == segments[segments.Count - 1]) return (segment, segment.Domain.T0 + Math.Min(t - offset, length));
                offset += length;
            }
            return (segments[0], segments[0].Domain.T0);
        }
    }
}
