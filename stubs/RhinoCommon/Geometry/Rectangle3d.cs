// Stand-in for RhinoCommon's Rhino.Geometry.Rectangle3d: a rectangle spanning intervals along a plane's axes.
namespace Rhino.Geometry
{
    public struct Rectangle3d
    {
        public Rectangle3d(Plane plane, Interval x, Interval y) { Plane = plane; X = x; Y = y; }
        public Rectangle3d(Plane plane, double width, double height) : this(plane, new Interval(0, width), new Interval(0, height)) { }

        public Plane Plane { get; set; }
        public Interval X { get; set; }
        public Interval Y { get; set; }
        public double Width => System.Math.Abs(X.Length);
        public double Height => System.Math.Abs(Y.Length);
        public Point3d Center => Plane.PointAt(X.Mid, Y.Mid);

        /// <summary>Corner 0 is at (X.T0, Y.T0), then counterclockwise.</summary>
        public Point3d Corner(int index) => Plane.PointAt(index == 1 || index == 2 ? X.T1 : X.T0, index >= 2 ? Y.T1 : Y.T0);

        /// <summary>Moves the plane's origin to a corner without moving the rectangle.</summary>
        public void RecenterPlane(int index)
        {
            var corner = Corner(index);
            var local = Plane.ToLocal(corner);
            var plane = Plane;
            plane.Origin = corner;
            Plane = plane;
            X = new Interval(X.T0 - local.X, X.T1 - local.X);
            Y = new Interval(Y.T0 - local.Y, Y.T1 - local.Y);
        }

        public Polyline ToPolyline() => new Polyline(new[] { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) });

        public NurbsCurve ToNurbsCurve() => ToPolyline().ToNurbsCurve();

        public bool Transform(Transform xform)
        {
            var plane = Plane;
            double sx = (xform.Apply(plane.PointAt(1, 0)) - xform.Apply(plane.Origin)).Length;
            double sy = (xform.Apply(plane.PointAt(0, 1)) - xform.Apply(plane.Origin)).Length;
            if (!plane.Transform(xform)) return false;
            Plane = plane;
            X = new Interval(X.T0 * sx, X.T1 * sx);
            Y = new Interval(Y.T0 * sy, Y.T1 * sy);
            return true;
        }
    }
}
