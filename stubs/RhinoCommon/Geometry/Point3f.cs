// Stand-in for RhinoCommon's Rhino.Geometry.Point3f: a single-precision point (mesh vertices).
namespace Rhino.Geometry
{
    public struct Point3f
    {
        public Point3f(float x, float y, float z) { X = x; Y = y; Z = z; }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public override string ToString() => new Point3d(this).ToString();
    }
}
