// Stand-in for RhinoCommon's Rhino.Geometry.LineCurve: a straight segment as a curve, over 0 to its length.
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public class LineCurve : Curve
    {
        public LineCurve(Point3d from, Point3d to) { Line = new Line(from, to); }

        public Line Line { get; set; }

        /// <summary>
        /// The domain here is always 0 to the line's current length, so reversing keeps it at 0 to
        /// length, whereas RhinoCommon's Reverse turns [a,b] into [-b,-a].
        /// </summary>
        public override Interval Domain => new Interval(0, Line.Length);

        public override Point3d PointAt(double t) => Line.Length == 0 ? Line.From : Line.PointAt(t / Line.Length);

        public override bool Reverse()
        {
            Line = new Line(Line.To, Line.From);
            return true;
        }

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = new Polyline(new[] { Line.From, Line.To });
            return true;
        }

        public override bool Transform(Transform xform)
        {
            var line = Line;
            line.Transform(xform);
            Line = line;
            return true;
        }

        public override GeometryBase Duplicate() => new LineCurve(Line.From, Line.To);

        public override bool IsValidWithLog(out string log)
        {
            log = Line.Length > 0 ? string.Empty : "The line has no length.";
            return Line.Length > 0;
        }

        internal override Vector3d Tangent(double t)
        {
            var direction = Line.Direction;
            direction.Unitize();
            return direction;
        }
    }
}
