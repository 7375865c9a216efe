/*
 * Rebuilds a bolt XY list's X and Y coordinate lists from the group attributes for its index,
 * using the same fallback as the other bolt shapes for new objects without attributes. The
 * existing lists are replaced through reflection with empty lists, and then each distance is added
 * again through the public add methods.
 */
using GTLink.Types;
using System.Collections.Generic;
using System.Reflection;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    class BoltListSolverInput : BoltGroupSolverInput<BoltXYList>
    {
        protected override void PreModifyObject(int index, BoltXYList boltGroup)
        {
            base.PreModifyObject(index, boltGroup);

            BoltGroupAttributes? boltGroupAttributes = BoltGroupAttributes?.ElementAtOrLastOrDefault(index);
            if (boltGroupAttributes == null && !boltGroup.Identifier.IsValid())
                boltGroupAttributes = new BoltGroupAttributes(true);

            if (boltGroupAttributes != null)
            {
                // This needs BoltXYList to have private instance fields named exactly _BoltDistX
                // and _BoltDistY. If a field is not found, GetField returns null and the SetValue
                // call throws.
                boltGroup.GetType().GetField("_BoltDistX", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boltGroup, new List<double>());
                boltGroup.GetType().GetField("_BoltDistY", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boltGroup, new List<double>());

                boltGroupAttributes.DistanceX.ForEach(distance => boltGroup.AddBoltDistX(distance));
                boltGroupAttributes.DistanceY.ForEach(distance => boltGroup.AddBoltDistY(distance));
            }
        }
    }
}
