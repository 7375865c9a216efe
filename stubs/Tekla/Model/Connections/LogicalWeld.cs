// Stand-in for Tekla Structures' LogicalWeld: the project only names the type.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class LogicalWeld : BaseWeld
    {
        internal override IList<Point> WeldLine() => new List<Point>();
    }
}
