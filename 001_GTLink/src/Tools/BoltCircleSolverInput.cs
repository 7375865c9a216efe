/*
 * Fills a bolt circle's shape from the group attributes for its index: the first Y distance sets
 * the diameter and the first X distance sets the number of bolts. The fallback to new attributes
 * for unsaved objects works the same way as for bolt arrays.
 */
using GTLink.Types;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    class BoltCircleSolverInput : BoltGroupSolverInput<BoltCircle>
    {
        protected override bool PostModifyObject(int index, BoltCircle boltGroup)
        {
            return base.PostModifyObject(index, boltGroup);
        }

        protected override void PreModifyObject(int index, BoltCircle boltGroup)
        {
            base.PreModifyObject(index, boltGroup);

            BoltGroupAttributes? boltGroupAttributes = BoltGroupAttributes?.ElementAtOrLastOrDefault(index);
            if (boltGroupAttributes == null && !boltGroup.Identifier.IsValid())
                boltGroupAttributes = new BoltGroupAttributes(true);

            if (boltGroupAttributes != null)
            {
                // First() throws on an empty list, so each attribute set used here needs at least
                // one value in both DistanceX and DistanceY.
                boltGroup.Diameter = boltGroupAttributes.DistanceY.First();
                boltGroup.NumberOfBolts = boltGroupAttributes.DistanceX.First();
            }
        }
    }
}
