// Stand-in for RhinoCommon's Rhino.Geometry.Extrusion: a planar profile swept straight along its plane's normal.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public class Extrusion : Surface
    {
        List<Point3d> profile;
        Vector3d path;
        readonly bool capped;

        Extrusion(IEnumerable<Point3d> profile, Vector3d path, bool capped)
        {
            this.profile = profile.ToList();
            this.path = path;
            this.capped = capped;
        }

        /// <summary>The curve swept by height along the normal of its plane; null if it isn't planar.</summary>
        public static Extrusion Create(Curve planarCurve, double height, bool cap)
        {
            if (!planarCurve.TryGetPlane(out Plane plane)) return null;
            var points = planarCurve.ApproximateParameters(Curve.DefaultTolerance).Select(planarCurve.PointAt);
            return new Extrusion(points, height * plane.ZAxis, cap && planarCurve.IsClosed);
        }

        /// <summary>A face for every profile segment, and the two ends when capped.</summary>
        public override Brep ToBrep()
        {
            var brep = new Brep();
            for (int i = 0; i + 1 < profile.Count; i++)
                brep.Faces.Add(new BrepFace(new[] { new[] { profile[i], profile[i + 1], profile[i + 1] + path, profile[i] + path } }));
            if (capped)
            {
                var loop = PolygonMath.OpenLoop(profile);
                brep.Faces.Add(new BrepFace(new[] { Enumerable.Reverse(loop) }));
                brep.Faces.Add(new BrepFace(new[] { loop.Select(p => p + path) }));
            }
            return brep;
        }

        public override bool Transform(Transform xform)
        {
            profile = profile.Select(p => xform.Apply(p)).ToList();
            path = xform.Apply(path);
            return true;
        }

        public override GeometryBase Duplicate() => new Extrusion(profile, path, capped);

        internal override IEnumerable<Point3d> ExtentPoints() => profile.Concat(profile.Select(p => p + path));
    }
}
