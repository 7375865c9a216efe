// Stand-in for RhinoCommon's Rhino.Geometry.NurbsCurve: a rational B-spline (clamped knots), evaluated by de Boor's
// algorithm. Made here from polylines (degree 1) and from arcs, circles and ellipses (degree 2, 90-degree pieces).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public class NurbsCurve : Curve
    {
        readonly int degree;
        Point3d[] points;
        double[] weights;
        double[] knots; // points.Length + degree + 1 values

        NurbsCurve(int degree, Point3d[] points, double[] weights, double[] knots)
        {
            this.degree = degree;
            this.points = points;
            this.weights = weights;
            this.knots = knots;
        }

        internal static NurbsCurve CreatePolyline(IList<Point3d> points)
        {
            int n = points.Count;
            var knots = Enumerable.Range(-1, n + 2).Select(i => (double)Math.Max(0, Math.Min(n - 1, i))).ToArray();
            return new NurbsCurve(1, points.ToArray(), Enumerable.Repeat(1.0, n).ToArray(), knots);
        }

        /// <summary>The elliptic arc plane.PointAt(r1 cos t, r2 sin t) for t in angles.</summary>
        internal static NurbsCurve CreateArc(Plane plane, double radius1, double radius2, Interval angles)
        {
            int pieces = Math.Max(1, (int)Math.Ceiling(Math.Abs(angles.Length) / (Math.PI / 2) - 1e-9));
            double step = angles.Length / pieces, w = Math.Cos(step / 2);
            var points = new List<Point3d>();
            var weights = new List<double>();
            var knots = new List<double> { angles.T0, angles.T0, angles.T0 };
            for (int i = 0; i <= pieces; i++)
            {
                double a = angles.T0 + i * step, m = a + step / 2;
                points.Add(plane.PointAt(radius1 * Math.Cos(a), radius2 * Math.Sin(a)));
                weights.Add(1);
                if (i == pieces) break;
                points.Add(plane.PointAt(radius1 * Math.Cos(m) / w, radius2 * Math.Sin(m) / w));
                weights.Add(w);
                knots.AddRange(new[] { a + step, a + step });
            }
            knots.Add(angles.T1);
            knots[knots.Count - 2] = knots[knots.Count - 3] = angles.T1;
            return new NurbsCurve(2, points.ToArray(), weights.ToArray(), knots.ToArray());
        }

        public override Interval Domain => new Interval(knots[degree], knots[points.Length]);

        public override Point3d PointAt(double t)
        {
            int n = points.Length, p = degree;
            int k = p;
            while (k < n - 1 && t >= knots[k + 1]) k++;
            var d = new double[p + 1][];
            for (int j = 0; j <= p; j++)
            {
                var q = points[j + k - p];
                double w = weights[j + k - p];
                d[j] = new[] { q.X * w, q.Y * w, q.Z * w, w };
            }
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    double alpha = (t - knots[j + k - p]) / (knots[j + 1 + k - r] - knots[j + k - p]);
                    for (int c = 0; c < 4; c++) d[j][c] = (1 - alpha) * d[j - 1][c] + alpha * d[j][c];
                }
            return new Point3d(d[p][0] / d[p][3], d[p][1] / d[p][3], d[p][2] / d[p][3]);
        }

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = degree == 1 ? new Polyline(points.Where((q, i) => i == 0 || q != points[i - 1])) : null;
            return polyline != null;
        }

        /// <summary>
        /// The knots are mirrored within their own range, so the domain stays [a,b] in this stub,
        /// whereas RhinoCommon's Reverse gives [-b,-a].
        /// </summary>
        public override bool Reverse()
        {
            double sum = knots[0] + knots[knots.Length - 1];
            points = points.Reverse().ToArray();
            weights = weights.Reverse().ToArray();
            knots = knots.Reverse().Select(k => sum - k).ToArray();
            return true;
        }

        public override bool Transform(Transform xform)
        {
            points = points.Select(q => xform.Apply(q)).ToArray();
            return true;
        }

        public override GeometryBase Duplicate() => new NurbsCurve(degree, points.ToArray(), weights.ToArray(), knots.ToArray());

        internal override double[] Spans() => knots.Skip(degree).Take(points.Length - degree + 1).Distinct().ToArray();
    }
}
