/*
 * Wraps a GuidelineAttributes object so it can pass along Grasshopper wires; CastFrom accepts a
 * raw GuidelineAttributes, and ToString shows only its short type name.
 */
using Grasshopper.Kernel.Types;
using GTLink.Tools;

namespace GTLink.Types
{
    public class GuidelineAttributesGoo : GH_Goo<GuidelineAttributes>
    {
        public GuidelineAttributesGoo() { }
        public GuidelineAttributesGoo(GuidelineAttributes attr) : base(attr) { }

        /// <summary>
        /// The new goo wraps the same instance, so both goos share one GuidelineAttributes object.
        /// </summary>
        public override IGH_Goo Duplicate() => new GuidelineAttributesGoo(Value);

        public override bool IsValid => true;
        public override bool CastFrom(object source)
        {
            if (source is GuidelineAttributes)
            {
                Value = source as GuidelineAttributes;
                return true;
            }
            // Any other source goes to GH_Goo's default handling.
            return base.CastFrom(source);
        }
        public override string ToString() => Value == null ? "No value" : Value.GetType().ToShortString();
        public override string TypeDescription => "Tekla rebarset guideline attributes";
        public override string TypeName => typeof(GuidelineAttributes).ToShortString();
    }
}
