// Stand-in for Tekla Structures' SingleRebar: one bar along its polygon.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class SingleRebar : Reinforcement
    {
        public Polygon Polygon { get; set; } = new Polygon();

        internal override IEnumerable<IList<Point>> Bars() => new[] { Polygon.Points.OfType<Point>().ToList() };
    }
}
