// Stand-in for Grasshopper's GH_Plane: goo holding a Plane.
using System.Globalization;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public class GH_Plane : GH_GeometricGoo<Plane>
    {
        public GH_Plane() { }
        public GH_Plane(Plane value) : base(value) { }

        public override bool IsValid => m_value.ZAxis.Length > 0;
        public override string TypeName => "Plane";
        public override string TypeDescription => "A 3D plane (origin and axes)";
        public override string ToString() => $"O({Fmt(m_value.Origin.X)}, {Fmt(m_value.Origin.Y)}, {Fmt(m_value.Origin.Z)}) Z({Fmt(m_value.ZAxis.X)}, {Fmt(m_value.ZAxis.Y)}, {Fmt(m_value.ZAxis.Z)})";
        private static string Fmt(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        /// <summary>Nothing is drawn here.</summary>
        public static void DrawPlane(DisplayPipeline display, Plane plane) { }

        public override BoundingBox Boundingbox => new BoundingBox(m_value.Origin, m_value.Origin);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Plane(m_value);

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value.Transform(xform);
            return this;
        }

        public override bool CastFrom(object source)
        {
            if (base.CastFrom(source))
                return true;
            // A Point3d gives no plane in this stub, unlike Grasshopper, where a point casts to a
            // world XY plane placed at that point.
            switch (GooConvert.Unwrap(source))
            {
                case Circle c:
                    m_value = c.Plane;
                    return true;
                case Arc a:
                    m_value = a.Plane;
                    return true;
                case Rectangle3d r:
                    m_value = r.Plane;
                    return true;
                default:
                    return false;
            }
        }
    }
}
