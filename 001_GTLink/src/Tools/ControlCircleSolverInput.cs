/*
 * Turns each entry of Circles into a Tekla control circle, choosing its color and line type per
 * index.
 */
using System.Collections.Generic;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Tools
{
    internal class ControlCircleSolverInput : ControlObjectSolverInput<ControlCircle>
    {
        public IList<GeometryHelper.TeklaCircle> Circles { get; set; }
        /// <summary>
        /// A null circle list gives a count of zero.
        /// </summary>
        public override int Count => Circles == null ? 0 : Circles.Count;

        public override ModelObject NewModelObject()
        {
            return new ControlCircle();
        }

        protected override void PreModifyObject(int i, ControlCircle circle)
        {
            // The circle is set from three points: Point1 is the center, Point2 a point on the rim
            // and Point3 a point along the normal.
            circle.Point1 = Circles[i].Center;
            circle.Point2 = Circles[i].PointOnCircle;
            circle.Point3 = Circles[i].PointOnNormal;
            circle.Color = Colors.ElementAtOrLast(i);
            circle.LineType = LineTypes.ElementAtOrLast(i);
            base.PreModifyObject(i, circle);
        }

        protected override bool PostInsertObject(int i, ControlCircle circle)
        {
            // The base insert step runs first, and true is then returned no matter what it did.
            base.PostInsertObject(i, circle);
            return true;
        }
    }
}
