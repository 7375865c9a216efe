// Stand-in for Tekla Structures' Polycurve: a chain of line segments and arcs, built with PolycurveGeometryBuilder.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Geometry3d
{
    public class Polycurve : ICurve, IEnumerable<ICurve>
    {
        private readonly List<ICurve> _segments;

        internal Polycurve(IEnumerable<ICurve> segments)
        {
            _segments = segments.ToList();
        }

        /// <summary>A polycurve of the straight segments between the polyline's points.</summary>
        public Polycurve(PolyLine polyLine)
        {
            List<Point> points = polyLine.Points.Cast<Point>().ToList();
            _segments = points.Skip(1).Select((p, i) => (ICurve)new LineSegment(new Point(points[i]), new Point(p))).ToList();
        }

        public Point StartPoint => _segments.First().StartPoint;
        public Point EndPoint => _segments.Last().EndPoint;

        public bool IsPolyLine() => _segments.All(s => s is LineSegment || s is Polycurve p && p.IsPolyLine());

        /// <summary>The start point of each segment and the end of the last.</summary>
        public IEnumerable<Point> GetPolylinePoints() =>
            _segments.Select(s => s.StartPoint).Concat(_segments.Count > 0 ? new[] { EndPoint } : new Point[0]).ToList();

        public IEnumerator<ICurve> GetEnumerator() => _segments.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
