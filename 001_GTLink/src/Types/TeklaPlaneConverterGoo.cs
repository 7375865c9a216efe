/*
 * Goo wrapper that lets a Tekla model Plane be cast into Grasshopper geometry types. CastTo checks
 * the target in order: GH_Plane gets the plane from GetRhinoPlane, GH_Point its origin via
 * GetRhinoPoint, GH_Vector that plane's normal, and any other geometric goo again a GH_Plane;
 * other targets go to the base cast. IsValid always reports true, and the naming members fall back
 * to the Plane type when no value is held.
 */
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class TeklaPlaneConverterGoo : GH_Goo<TeklaModel.Plane>
    {
        public TeklaPlaneConverterGoo() { }
        public TeklaPlaneConverterGoo(TeklaModel.Plane plane)
        {
            Value = plane;
        }

        /// <summary>
        /// Adds no cast of its own; incoming values go through the base.
        /// </summary>
        public override bool CastFrom(object source)
        {
            return base.CastFrom(source);
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(GH_Plane).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Plane(Value.GetRhinoPlane());
                return true;
            }
            if (typeof(GH_Point).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Point(Value.Origin.GetRhinoPoint());
                return true;
            }
            if (typeof(GH_Vector).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Vector(Value.GetRhinoPlane().Normal);
                return true;
            }
            if (typeof(IGH_GeometricGoo).IsAssignableFrom(typeof(Q)))
            {
                target = (Q)(object)new GH_Plane(Value.GetRhinoPlane());
                return true;
            }
            return base.CastTo(ref target);
        }
        /// <summary>
        /// The duplicate wraps the same Plane object.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new TeklaPlaneConverterGoo(Value);
        }
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
        public override string TypeDescription
        {
            get
            {
                if (Value == null)
                {
                    return typeof(TeklaModel.Plane).ToString();
                }
                return Value.GetType().ToString();
            }
        }
        public override string TypeName
        {
            get
            {
                if (Value == null)
                {
                    return typeof(TeklaModel.Plane).ToShortString();
                }
                return Value.GetType().ToShortString();
            }
        }
        public override string ToString()
        {
            if (Value == null)
            {
                return "No value";
            }
            return Value.ToString();
        }
    }
}
