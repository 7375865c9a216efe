// Stand-in for Tekla Structures' BoltXYList: one bolt at each (x, y) of its lists, in the group's plane.
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class BoltXYList : BoltGroup
    {
        public bool AddBoltDistX(double x)
        {
            _BoltDistX.Add(x);
            return true;
        }

        public bool AddBoltDistY(double y)
        {
            _BoltDistY.Add(y);
            return true;
        }

        internal override IEnumerable<double[]> LocalPositions() => _BoltDistX.Zip(_BoltDistY, (x, y) => new[] { x, y });
    }
}
