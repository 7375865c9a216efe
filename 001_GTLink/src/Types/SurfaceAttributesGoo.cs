/*
 * Wraps a LegSurfaceAttributes object so Grasshopper can carry it; CastFrom takes a raw
 * LegSurfaceAttributes, and ToString reports only its short type name.
 */
using Grasshopper.Kernel.Types;
using GTLink.Tools;

namespace GTLink.Types
{
    public class SurfaceAttributesGoo : GH_Goo<LegSurfaceAttributes>
    {
        public SurfaceAttributesGoo() { }
        public SurfaceAttributesGoo(LegSurfaceAttributes attr) : base(attr) { }

        /// <summary>
        /// Wraps the same LegSurfaceAttributes instance instead of copying it, so both goos see the
        /// same object.
        /// </summary>
        public override IGH_Goo Duplicate() => new SurfaceAttributesGoo(Value);

        public override bool IsValid => true;
        public override bool CastFrom(object source)
        {
            if (source is LegSurfaceAttributes)
            {
                Value = source as LegSurfaceAttributes;
                return true;
            }
            // Other source types are left to GH_Goo's default behaviour.
            return base.CastFrom(source);
        }
        public override string ToString() => Value == null ? "No value" : Value.GetType().ToShortString();
        public override string TypeDescription => "Tekla rebarset legface attributes";
        public override string TypeName => typeof(LegSurfaceAttributes).ToShortString();
    }
}
