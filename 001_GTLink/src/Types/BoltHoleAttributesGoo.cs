/*
 * Wraps BoltHoleAttributes for Grasshopper wires. Only a BoltHoleAttributes object casts directly,
 * and GH_Goo handles any other source.
 */
using Grasshopper.Kernel.Types;

namespace GTLink.Types
{
    public class BoltHoleAttributesGoo : GH_Goo<BoltHoleAttributes>
    {
        public BoltHoleAttributesGoo() { }

        public BoltHoleAttributesGoo(BoltHoleAttributes attr) : base(attr) { }

        /// <summary>
        /// The duplicate shares the wrapped BoltHoleAttributes reference.
        /// </summary>
        public override IGH_Goo Duplicate() => new BoltHoleAttributesGoo(Value);

        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is BoltHoleAttributes)
            {
                Value = source as BoltHoleAttributes;
                return true;
            }
            return base.CastFrom(source);
        }

        /// <summary>
        /// Shows the short type name, not the hole settings.
        /// </summary>
        public override string ToString() => Value == null ? "No value" : Value.GetType().ToShortString();

        public override string TypeDescription => "Tekla bolt hole attributes";

        public override string TypeName => typeof(BoltHoleAttributes).ToShortString();
    }
}
