/*
 * Wraps BoltPosition for Grasshopper wires. A BoltPosition object casts directly, and any other
 * source goes to GH_Goo.
 */
using Grasshopper.Kernel.Types;

namespace GTLink.Types
{
    public class BoltPositionGoo : GH_Goo<BoltPosition>
    {
        public BoltPositionGoo() { }

        public BoltPositionGoo(BoltPosition attr) : base(attr) { }

        /// <summary>
        /// The duplicate wraps the same BoltPosition reference; BoltPosition.Clone is not called
        /// here.
        /// </summary>
        public override IGH_Goo Duplicate() => new BoltPositionGoo(Value);

        public override bool IsValid => true;

        public override bool CastFrom(object source)
        {
            if (source is BoltPosition)
            {
                Value = source as BoltPosition;
                return true;
            }
            return base.CastFrom(source);
        }

        /// <summary>
        /// Shows the short type name instead of the position.
        /// </summary>
        public override string ToString() => Value == null ? "No value" : Value.GetType().ToShortString();

        public override string TypeDescription => "Tekla bolt position";

        public override string TypeName => typeof(BoltPosition).ToShortString();
    }
}
