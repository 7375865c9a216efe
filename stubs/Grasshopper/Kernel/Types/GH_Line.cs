// Stand-in for Grasshopper's GH_Line: goo holding a Line.
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Line : GH_GeometricGoo<Line>
    {
        public GH_Line() { }
        public GH_Line(Line value) : base(value) { }

        public override bool IsValid => m_value.From != m_value.To;
        public override string TypeName => "Line";
        public override string TypeDescription => "A line segment";
        public override string ToString() => $"Line (L:{Fmt(m_value.Length)})";
        private static string Fmt(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        public override BoundingBox Boundingbox => new BoundingBox(new[] { m_value.From, m_value.To });
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Line(m_value);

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
                case Curve c when c.IsLinear():
                    m_value = new Line(c.PointAtStart, c.PointAtEnd);
                    return true;
                default:
                    return false;
            }
        }
    }
}
