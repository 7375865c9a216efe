/*
 * Wraps BoltGroupAttributes so bolt group layouts can pass along Grasshopper wires. Only a
 * BoltGroupAttributes object is accepted directly, and every other source is left to GH_Goo.
 */
using Grasshopper.Kernel.Types;

namespace GTLink.Types
{
    public class BoltGroupAttributesGoo : GH_Goo<BoltGroupAttributes>
    {
        public BoltGroupAttributesGoo() { }

        public BoltGroupAttributesGoo(BoltGroupAttributes attr) : base(attr) { }

        /// <summary>
        /// The duplicate holds the same BoltGroupAttributes reference.
        /// </summary>
        public override IGH_Goo Duplicate() => new BoltGroupAttributesGoo(Value);

        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is BoltGroupAttributes)
            {
                Value = source as BoltGroupAttributes;
                return true;
            }
            return base.CastFrom(source);
        }

        /// <summary>
        /// Shows the short type name rather than the layout.
        /// </summary>
        public override string ToString() => Value == null ? "No value" : Value.GetType().ToShortString();

        public override string TypeDescription => "Tekla bolt group attributes";

        public override string TypeName => typeof(BoltGroupAttributes).ToShortString();
    }
}
