// Stand-in for Tekla Structures' PolycurveGeometryBuilder: appends segments, arcs and polycurves into one Polycurve.
using System.Collections.Generic;

namespace Tekla.Structures.Geometry3d
{
    public class PolycurveGeometryBuilder
    {
        private readonly List<ICurve> _segments = new List<ICurve>();

        public void Append(LineSegment segment) => _segments.Add(segment);

        public void Append(Arc arc) => _segments.Add(arc);

        public void Append(Polycurve polycurve) => _segments.AddRange(polycurve);

        public Polycurve GetPolycurve() => new Polycurve(_segments);
    }
}
