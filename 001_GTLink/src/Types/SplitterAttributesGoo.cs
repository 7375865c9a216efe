/*
 * Wraps a SplitterAttributes object for Grasshopper wires; CastFrom takes a raw SplitterAttributes
 * directly, and ToString shows only its short type name.
 */
using Grasshopper.Kernel.Types;
using GTLink.Tools;

namespace GTLink.Types
{
    public class SplitterAttributesGoo : GH_Goo<SplitterAttributes>
    {
        public SplitterAttributesGoo() { }
        public SplitterAttributesGoo(SplitterAttributes attr) : base(attr) { }

        /// <summary>
        /// Passes the same SplitterAttributes instance on, so the copy and the original share one
        /// object.
        /// </summary>
        public override IGH_Goo Duplicate() => new SplitterAttributesGoo(Value);

        public override bool IsValid => true;
        public override bool CastFrom(object source)
        {
            if (source is SplitterAttributes)
            {
                Value = source as SplitterAttributes;
                return true;
            }
            // Sources of any other type get GH_Goo's default cast handling.
            return base.CastFrom(source);
        }
        public override string ToString() => Value == null ? "No value" : Value.GetType().ToShortString();
        public override string TypeDescription => "Tekla rebarset splitter rebar attributes";
        public override string TypeName => typeof(SplitterAttributes).ToShortString();
    }
}
