// Stand-in for RhinoCommon's Rhino.Geometry.BrepFace: a planar face bounded by an outer loop of points and holes.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public class BrepFace : Surface
    {
        internal BrepFace(IEnumerable<IEnumerable<Point3d>> loops) { Loops = loops.Select(l => PolygonMath.OpenLoop(l)).ToList(); }

        /// <summary>The outer loop, then the holes; each without a repeated end point.</summary>
        internal List<List<Point3d>> Loops { get; private set; }

        internal Plane Plane => new Plane(Loops[0][0], PolygonMath.Normal(Loops[0]));

        public bool OrientationIsReversed => false;

        public BrepLoop OuterLoop => new BrepLoop(Loops[0]);

        public override Brep ToBrep()
        {
            var brep = new Brep();
            brep.Faces.Add((BrepFace)Duplicate());
            return brep;
        }

        public override bool Transform(Transform xform)
        {
            Loops = Loops.Select(l => l.Select(p => xform.Apply(p)).ToList()).ToList();
            return true;
        }

        public override GeometryBase Duplicate() => new BrepFace(Loops);

        internal override IEnumerable<Point3d> ExtentPoints() => Loops.SelectMany(l => l);
    }
}
