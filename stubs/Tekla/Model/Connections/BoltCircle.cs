// Stand-in for Tekla Structures' BoltCircle: bolts evenly spaced on a circle around the group's origin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class BoltCircle : BoltGroup
    {
        public double Diameter { get; set; }
        public double NumberOfBolts { get; set; }

        internal override IEnumerable<double[]> LocalPositions() => Enumerable.Range(0, (int)NumberOfBolts).Select(i =>
            new[] { Diameter / 2 * Math.Cos(2 * Math.PI * i / (int)NumberOfBolts), Diameter / 2 * Math.Sin(2 * Math.PI * i / (int)NumberOfBolts) });
    }
}
