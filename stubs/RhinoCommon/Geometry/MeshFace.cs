// Stand-in for RhinoCommon's Rhino.Geometry.MeshFace: a triangle (C == D) or a quad, as vertex indices.
namespace Rhino.Geometry
{
    public struct MeshFace
    {
        public MeshFace(int a, int b, int c) : this(a, b, c, c) { }
        public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }

        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }
        public bool IsTriangle => C == D;
        public bool IsQuad => C != D;

        internal int[] Indices() => IsTriangle ? new[] { A, B, C } : new[] { A, B, C, D };
    }
}
