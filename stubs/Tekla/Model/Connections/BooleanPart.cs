// Stand-in for Tekla Structures' BooleanPart: a part that cuts its father part or is added to it.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class BooleanPart : Boolean
    {
        public enum BooleanTypeEnum
        {
            BOOLEAN_CUT,
            BOOLEAN_ADD
        }

        public BooleanTypeEnum Type { get; set; }
        public Part OperativePart { get; set; }

        internal override IEnumerable<Point> ExtentPoints() => OperativePart?.ExtentPoints() ?? Enumerable.Empty<Point>();
    }
}
