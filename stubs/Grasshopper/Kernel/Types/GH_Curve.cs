// Stand-in for Grasshopper's GH_Curve: goo holding a Curve.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Curve : GH_GeometricGoo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve value) : base(value) { }

        public override bool IsValid => m_value != null && m_value.IsValid;
        public override string TypeName => "Curve";
        public override string TypeDescription => "A curve";
        public override string ToString() => m_value == null ? "Null Curve" : "Curve";

        public override BoundingBox Boundingbox => m_value?.GetBoundingBox(true) ?? default(BoundingBox);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Curve((Curve)m_value?.Duplicate());

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value?.Transform(xform);
            return this;
        }

        /// <summary>
        /// Beyond the base cast, this stub converts only these shapes, whereas Grasshopper's
        /// GH_Curve also takes the ids of curves in the Rhino document.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            switch (GooConvert.Unwrap(source))
            {
                case Line l:
                    m_value = new LineCurve(l.From, l.To);
                    return true;
                case Arc a:
                    m_value = new ArcCurve(a);
                    return true;
                case Circle c:
                    m_value = new ArcCurve(c);
                    return true;
                case Polyline p:
                    m_value = new PolylineCurve(p);
                    return true;
                case Rectangle3d r:
                    m_value = new PolylineCurve(r.ToPolyline());
                    return true;
                default:
                    return false;
            }
        }
    }
}
