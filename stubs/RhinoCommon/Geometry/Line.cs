// Stand-in for RhinoCommon's Rhino.Geometry.Line: a straight segment from From to To.
namespace Rhino.Geometry
{
    public struct Line
    {
        public Line(Point3d from, Point3d to) { From = from; To = to; }

        public Point3d From { get; set; }
        public Point3d To { get; set; }
        public Vector3d Direction => To - From;
        public double Length => Direction.Length;

        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);

        public Point3d PointAt(double t) => From + t * Direction;

        public NurbsCurve ToNurbsCurve() => NurbsCurve.CreatePolyline(new[] { From, To });

        public bool Transform(Transform xform)
        {
            From = xform.Apply(From);
            To = xform.Apply(To);
            return true;
        }

        public override string ToString() => $"{From},{To}";
    }
}
