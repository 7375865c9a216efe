/*
 * Turns each arc in Arcs into a Tekla control arc, setting its geometry, color and line type for
 * that index before the base modify step runs.
 */
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class ControlArcSolverInput : ControlObjectSolverInput<ControlArc>
    {
        public IList<Arc> Arcs { get; set; }
        /// <summary>
        /// A null arc list counts as zero arcs.
        /// </summary>
        public override int Count => Arcs == null ? 0 : Arcs.Count;

        public override ModelObject NewModelObject()
        {
            return new ControlArc();
        }

        protected override void PreModifyObject(int i, ControlArc arc)
        {
            arc.Geometry = Arcs[i];
            arc.Color = Colors.ElementAtOrLast(i);
            arc.LineType = LineTypes.ElementAtOrLast(i);
            base.PreModifyObject(i, arc);
        }
    }
}
