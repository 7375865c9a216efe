// Stand-in for Grasshopper's GH_Surface: goo holding a Surface.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Grasshopper's GH_Surface holds a single-face Brep; this one holds a Surface.
    /// </summary>
    public class GH_Surface : GH_GeometricGoo<Surface>
    {
        public GH_Surface() { }
        public GH_Surface(Surface value) : base(value) { }

        public override bool IsValid => m_value != null && m_value.IsValid;
        public override string TypeName => "Surface";
        public override string TypeDescription => "A surface";
        public override string ToString() => m_value == null ? "Null Surface" : "Surface";

        public override BoundingBox Boundingbox => m_value?.GetBoundingBox(true) ?? default(BoundingBox);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Surface((Surface)m_value?.Duplicate());

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value?.Transform(xform);
            return this;
        }
    }
}
