// Stand-in for Tekla Structures' BoltArray: rows of bolts, the x distances along the group's line from its start,
// the y distances across it, centred on the line.
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class BoltArray : BoltGroup
    {
        public bool AddBoltDistX(double distance)
        {
            _BoltDistX.Add(distance);
            return true;
        }

        public bool AddBoltDistY(double distance)
        {
            _BoltDistY.Add(distance);
            return true;
        }

        public int GetBoltDistXCount() => _BoltDistX.Count;

        public int GetBoltDistYCount() => _BoltDistY.Count;

        public bool RemoveBoltDistX(int index)
        {
            _BoltDistX.RemoveAt(index);
            return true;
        }

        public bool RemoveBoltDistY(int index)
        {
            _BoltDistY.RemoveAt(index);
            return true;
        }

        internal override IEnumerable<double[]> LocalPositions()
        {
            List<double> xs = Stations(_BoltDistX), ys = Stations(_BoltDistY);
            double middle = ys.Last() / 2;
            return xs.SelectMany(x => ys.Select(y => new[] { x, y - middle }));
        }

        // A distance of 0 adds no bolt: [0] is one bolt, [100] two bolts 100 apart.
        private static List<double> Stations(List<double> distances)
        {
            var stations = new List<double> { 0 };
            foreach (double distance in distances.Where(d => d != 0))
                stations.Add(stations.Last() + distance);
            return stations;
        }
    }
}
