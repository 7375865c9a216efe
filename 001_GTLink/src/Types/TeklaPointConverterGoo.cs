/*
 * Wraps a Tekla point so Grasshopper can carry it and cast it to Rhino-based goo. Vector and plane
 * targets get their own conversions, any other geometric target receives a GH_Point, and
 * GeometryHelper does the coordinate conversion.
 */
using Grasshopper.Kernel.Types;
using GTLink.Tools;

namespace GTLink.Types
{
    public class TeklaPointConverterGoo : GH_Goo<Tekla.Structures.Geometry3d.Point>
    {
        public TeklaPointConverterGoo() { }
        public TeklaPointConverterGoo(Tekla.Structures.Geometry3d.Point point)
        {
            Value = point;
        }

        public override bool CastFrom(object source)
        {
            return base.CastFrom(source);
        }

        public override bool CastTo<Q>(ref Q target)
        {
            // GH_Vector and GH_Plane are geometric goo themselves, so they are tested before the
            // IGH_GeometricGoo branch, which would otherwise hand them a GH_Point.
            if (typeof(GH_Vector).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Vector(GeometryHelper.GetRhinoVector(Value));
                return true;
            }
            if (typeof(GH_Plane).IsAssignableFrom(typeof(Q)))
            {
                // The origin is the converted point and the normal is world Z, so a Tekla point at
                // (5, 2, 7) gives a plane through its Rhino counterpart that is parallel to world
                // XY.
                target = (Q)(object)new GH_Plane(new Rhino.Geometry.Plane(
                    GeometryHelper.GetRhinoPoint(Value),
                    new Rhino.Geometry.Vector3d(0, 0, 1)));
                return true;
            }
            if (typeof(IGH_GeometricGoo).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Point(GeometryHelper.GetRhinoPoint(Value));
                return true;
            }
            return base.CastTo(ref target);
        }

        /// <summary>
        /// Shares the same Tekla point instance rather than copying it.
        /// </summary>
        public override IGH_Goo Duplicate() => new TeklaPointConverterGoo(Value);

        public override bool IsValid => true;

        /// <summary>
        /// The description gives the full type name and TypeName the short form; both fall back to
        /// the declared point type when Value is null.
        /// </summary>
        public override string TypeDescription
        {
            get
            {
                if (Value != null) return Value.GetType().ToString();
                return typeof(Tekla.Structures.Geometry3d.Point).ToString();
            }
        }

        public override string TypeName
        {
            get
            {
                if (Value != null) return Value.GetType().ToShortString();
                return typeof(Tekla.Structures.Geometry3d.Point).ToShortString();
            }
        }

        public override string ToString()
        {
            if (Value == null) return "No value";
            return Value.ToString();
        }
    }
}
