/*
 * Rebuilds a bolt array's X and Y spacing lists from the group attributes for its index, after the
 * shared bolt-group setup has run. A new array with no attributes gets a BoltGroupAttributes built
 * with true, so it still receives spacings. An existing array with no attributes keeps the
 * spacings it already has.
 */
using System.Windows.Forms;
using GTLink.Types;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace GTLink.Tools
{
    public class BoltArraySolverInput : BoltGroupSolverInput<BoltArray>
    {
        protected override bool PostModifyObject(int index, BoltArray boltGroup)
        {
            return base.PostModifyObject(index, boltGroup);
        }

        /// <summary>
        /// The shared base setup of parts, positions and bolt properties runs first, and only the
        /// spacing lists are handled here.
        /// </summary>
        protected override void PreModifyObject(int index, BoltArray boltGroup)
        {
            base.PreModifyObject(index, boltGroup);

            BoltGroupAttributes? boltGroupAttributes = BoltGroupAttributes?.ElementAtOrLastOrDefault(index);
            if (boltGroupAttributes == null && !boltGroup.Identifier.IsValid())
                boltGroupAttributes = new BoltGroupAttributes(true);

            if (boltGroupAttributes != null)
            {
                // Removal runs from the last index down so that each removal does not shift the
                // indices still to be removed. Clearing both lists first makes the result match
                // the attributes exactly instead of adding to the old spacings.
                for (var i = boltGroup.GetBoltDistXCount() - 1; i >= 0; i--)
                {
                    boltGroup.RemoveBoltDistX(i);
                }

                for (var i = boltGroup.GetBoltDistYCount() - 1; i >= 0; i--)
                {
                    boltGroup.RemoveBoltDistY(i);
                }

                boltGroupAttributes.DistanceX.ForEach(distance => boltGroup.AddBoltDistX(distance));
                boltGroupAttributes.DistanceY.ForEach(distance => boltGroup.AddBoltDistY(distance));
            }
        }
    }
}
