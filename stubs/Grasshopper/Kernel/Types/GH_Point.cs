// Stand-in for Grasshopper's GH_Point: goo holding a Point3d.
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d value) : base(value) { }

        public override bool IsValid => m_value != Point3d.Unset;
        public override string TypeName => "Point";
        public override string TypeDescription => "A 3D point (x,y,z)";
        public override string ToString() => $"{{{Fmt(m_value.X)}, {Fmt(m_value.Y)}, {Fmt(m_value.Z)}}}";
        private static string Fmt(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        public override BoundingBox Boundingbox => new BoundingBox(m_value, m_value);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Point(m_value);

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value.Transform(xform);
            return this;
        }

        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            // Only Point objects convert in this stub, unlike Grasshopper, which also reads a
            // point from text such as "1,2,3".
            switch (GooConvert.Unwrap(source))
            {
                case Point p:
                    m_value = p.Location;
                    return true;
                default:
                    return false;
            }
        }
    }
}
