/*
 * Wraps BoltAttributes so bolt settings can travel along Grasshopper wires and be cast from other
 * values. It takes a BoltAttributes object as it is, or a string that BoltHelper resolves to a
 * catalog bolt, and leaves other sources to GH_Goo.
 */
using Grasshopper.Kernel.Types;
using GTLink.Tools;

namespace GTLink.Types
{
    public class BoltAttributesGoo : GH_Goo<BoltAttributes>
    {
        public BoltAttributesGoo() { }

        public BoltAttributesGoo(BoltAttributes attr) : base(attr) { }

        /// <summary>
        /// The duplicate wraps the same BoltAttributes reference.
        /// </summary>
        public override IGH_Goo Duplicate() => new BoltAttributesGoo(Value);

        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is BoltAttributes)
            {
                Value = source as BoltAttributes;
                return true;
            }
            if (source is GH_String)
            {
                // a bolt catalog string: "standard; size"
                var item = BoltHelper.GetBoltItem((source as GH_String).Value);
                // A string BoltHelper can't resolve fails the cast. A found item sets only
                // standard and size, and the other settings stay null.
                if (item == null)
                    return false;
                Value = new BoltAttributes { Standard = item.Standard, Size = item.Size };
                return true;
            }
            return base.CastFrom(source);
        }

        /// <summary>
        /// Shows the short type name, not the settings.
        /// </summary>
        public override string ToString() => Value == null ? "No value" : Value.GetType().ToShortString();

        public override string TypeDescription => "Tekla bolt attributes";

        public override string TypeName => typeof(BoltAttributes).ToShortString();
    }
}
