/*
 * Turns each point in Points into a Tekla control point. It derives from SolverInput directly, so
 * it has no color or line type lists.
 */
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class PointSolverInput : SolverInput<ControlPoint>
    {
        public IList<Point> Points { get; set; }
        /// <summary>
        /// A null point list counts as zero.
        /// </summary>
        public override int Count => Points == null ? 0 : Points.Count;

        public override ModelObject NewModelObject()
        {
            return new ControlPoint();
        }

        protected override void PreModifyObject(int i, ControlPoint point)
        {
            point.Point = Points[i];
            base.PreModifyObject(i, point);
        }
    }
}
