// Stand-in for Grasshopper's GH_Circle: goo holding a Circle.
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Circle : GH_GeometricGoo<Circle>
    {
        public GH_Circle() { }
        public GH_Circle(Circle value) : base(value) { }

        public override bool IsValid => m_value.Radius > 0;
        public override string TypeName => "Circle";
        public override string TypeDescription => "A circle";
        public override string ToString() => $"Circle (R:{Fmt(m_value.Radius)})";
        private static string Fmt(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        public override BoundingBox Boundingbox => m_value.ToNurbsCurve().GetBoundingBox(true);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Circle(m_value);

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value.Transform(xform);
            return this;
        }

        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            switch (GooConvert.Unwrap(source))
            {
                case Arc a when a.IsCircle:
                    m_value = new Circle(a);
                    return true;
                case Curve c when c.TryGetCircle(out Circle circle):
                    m_value = circle;
                    return true;
                default:
                    return false;
            }
        }
    }
}
