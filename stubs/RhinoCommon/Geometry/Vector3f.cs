// Stand-in for RhinoCommon's Rhino.Geometry.Vector3f: a single-precision vector (mesh normals).
namespace Rhino.Geometry
{
    public struct Vector3f
    {
        public Vector3f(float x, float y, float z) { X = x; Y = y; Z = z; }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public override string ToString() => new Vector3d(this).ToString();
    }
}
