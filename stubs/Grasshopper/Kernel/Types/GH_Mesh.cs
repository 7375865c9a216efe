// Stand-in for Grasshopper's GH_Mesh: goo holding a Mesh.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Mesh : GH_GeometricGoo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh value) : base(value) { }

        public override bool IsValid => m_value != null && m_value.IsValid;
        public override string TypeName => "Mesh";
        public override string TypeDescription => "A polygon mesh";
        public override string ToString() => m_value == null ? "Null Mesh" : "Mesh";

        public override BoundingBox Boundingbox => m_value?.GetBoundingBox(true) ?? default(BoundingBox);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Mesh((Mesh)m_value?.Duplicate());

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value?.Transform(xform);
            return this;
        }

        /// <summary>Also takes a Brep, meshed.</summary>
        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            if (!(GooConvert.Unwrap(source) is Brep brep))
                return false;
            m_value = new Mesh();
            m_value.Append(Mesh.CreateFromBrep(brep, MeshingParameters.FastRenderMesh));
            return true;
        }
    }
}
