// Stand-in for Grasshopper's GH_Brep: goo holding a Brep.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Brep : GH_GeometricGoo<Brep>
    {
        public GH_Brep() { }
        public GH_Brep(Brep value) : base(value) { }

        public override bool IsValid => m_value != null && m_value.IsValid;
        public override string TypeName => "Brep";
        public override string TypeDescription => "A boundary representation (Brep)";
        public override string ToString() => m_value == null ? "Null Brep" : "Brep";

        public override BoundingBox Boundingbox => m_value?.GetBoundingBox(true) ?? default(BoundingBox);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Brep((Brep)m_value?.Duplicate());

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value?.Transform(xform);
            return this;
        }

        /// <summary>
        /// Beyond what the base cast takes, this stub converts only a Surface, whereas
        /// Grasshopper's GH_Brep also accepts other shapes such as boxes.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            switch (GooConvert.Unwrap(source))
            {
                case Surface s:
                    m_value = s.ToBrep();
                    return true;
                default:
                    return false;
            }
        }
    }
}
