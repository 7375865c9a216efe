// Stand-in for Grasshopper's GH_Rectangle: goo holding a Rectangle3d.
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Rectangle : GH_GeometricGoo<Rectangle3d>
    {
        public GH_Rectangle() { }
        public GH_Rectangle(Rectangle3d value) : base(value) { }

        public override bool IsValid => m_value.Width > 0 && m_value.Height > 0;
        public override string TypeName => "Rectangle";
        public override string TypeDescription => "A rectangle in a plane";
        public override string ToString() => $"Rectangle (W:{Fmt(m_value.Width)} H:{Fmt(m_value.Height)})";
        private static string Fmt(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        public override BoundingBox Boundingbox => new BoundingBox(new[] { m_value.Corner(0), m_value.Corner(1), m_value.Corner(2), m_value.Corner(3) });
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Rectangle(m_value);

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value.Transform(xform);
            return this;
        }
    }
}
