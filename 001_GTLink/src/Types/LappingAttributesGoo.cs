/*
 * Wraps Tekla rebar set lapping attributes as Grasshopper data. The goo takes an existing
 * LappingAttributes instance as is and passes any other input to the base GH_Goo cast. Its copies
 * share the same instance.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;

namespace GTLink.Types
{
    public class LappingAttributesGoo : GH_Goo<LappingAttributes>
    {
        public LappingAttributesGoo() { }
        public LappingAttributesGoo(LappingAttributes attr) : base(attr) { }

        public override IGH_Goo Duplicate()
        {
            return new LappingAttributesGoo(Value);
        }

        /// <summary>
        /// Valid whenever asked, even with a null value.
        /// </summary>
        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is LappingAttributes)
            {
                Value = source as LappingAttributes;
                return true;
            }
            return base.CastFrom(source);
        }

        /// <summary>
        /// Returns only the short type name, not the lapping values.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return "No value";

            var className = Value.GetType().ToShortString();
            var returnValue = className;

            return returnValue;
        }
        public override string TypeDescription => "Tekla rebarset splitter attributes";

        public override string TypeName => typeof(LappingAttributes).ToShortString();
    }
}
