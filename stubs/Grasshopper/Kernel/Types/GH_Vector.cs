// Stand-in for Grasshopper's GH_Vector: goo holding a Vector3d.
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Vector : GH_GeometricGoo<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d value) : base(value) { }

        public override bool IsValid => m_value != Vector3d.Unset;
        public override string TypeName => "Vector";
        public override string TypeDescription => "A 3D vector (x,y,z)";
        public override string ToString() => $"{{{Fmt(m_value.X)}, {Fmt(m_value.Y)}, {Fmt(m_value.Z)}}}";
        private static string Fmt(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        public override BoundingBox Boundingbox => new BoundingBox(new[] { Point3d.Origin, Point3d.Origin + m_value });
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Vector(m_value);

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value.Transform(xform);
            return this;
        }

        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            // Only a Point3d converts in this stub, unlike Grasshopper, which also reads a vector
            // from text such as "1,2,3".
            switch (GooConvert.Unwrap(source))
            {
                case Point3d p:
                    m_value = p - Point3d.Origin;
                    return true;
                default:
                    return false;
            }
        }
    }
}
