// Stand-in for Grasshopper's GH_Arc: goo holding a Arc.
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Arc : GH_GeometricGoo<Arc>
    {
        public GH_Arc() { }
        public GH_Arc(Arc value) : base(value) { }

        /// <summary>
        /// Only the radius is checked here, while Grasshopper's GH_Arc uses Arc.IsValid, which also
        /// tests the plane and angle.
        /// </summary>
        public override bool IsValid => m_value.Radius > 0;
        public override string TypeName => "Arc";
        public override string TypeDescription => "A circular arc";
        public override string ToString() => $"Arc (R:{Fmt(m_value.Radius)})";
        private static string Fmt(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        public override BoundingBox Boundingbox => m_value.ToNurbsCurve().GetBoundingBox(true);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Arc(m_value);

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
                case Curve c when c.TryGetArc(out Arc arc):
                    m_value = arc;
                    return true;
                default:
                    return false;
            }
        }
    }
}
