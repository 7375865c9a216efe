// Stand-in for Grasshopper's GH_Box: goo holding a Box.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Box : GH_GeometricGoo<Box>
    {
        public GH_Box() { }
        public GH_Box(Box value) : base(value) { }

        public override bool IsValid => m_value.X.Length != 0 && m_value.Y.Length != 0 && m_value.Z.Length != 0;
        public override string TypeName => "Box";
        public override string TypeDescription => "A box oriented in a plane";
        public override string ToString() => $"Box (C:{m_value.Center})";

        public override BoundingBox Boundingbox => new BoundingBox(m_value.GetCorners());
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Box(m_value);

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value.Transform(xform);
            return this;
        }
    }
}
