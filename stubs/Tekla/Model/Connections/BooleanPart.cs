// Stand-in for Tekla Structures' BooleanPart: a part that cuts its father part or is added to it; it holds a copy of
// that operative part.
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

        /// <summary>The boolean keeps its own copy of the operative part, so the part itself can go.</summary>
        public override bool Insert()
        {
            OperativePart = (Part)OperativePart?.Copy();
            return base.Insert();
        }

        public override bool Modify()
        {
            OperativePart = (Part)OperativePart?.Copy();
            return base.Modify();
        }
    }
}
