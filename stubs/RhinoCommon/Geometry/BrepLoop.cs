// Stand-in for RhinoCommon's Rhino.Geometry.BrepLoop and BrepTrim: a face boundary as a list of trims, one a straight edge.
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public class BrepLoop
    {
        internal BrepLoop(IList<Point3d> points)
        {
            Trims = new BrepTrimList(points.Select((p, i) => new BrepTrim(new LineCurve(p, points[(i + 1) % points.Count]))));
        }

        public BrepTrimList Trims { get; }
    }

    public class BrepTrim
    {
        internal BrepTrim(Curve edge) { Edge = edge; }

        /// <summary>The edge of the brep this trim runs along.</summary>
        public Curve Edge { get; }
    }
}
