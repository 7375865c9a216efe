/*
 * Turns each segment in Lines into a Tekla control line, setting the segment, color and line type
 * for that index before the base modify step.
 */
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class ControlLineSolverInput : ControlObjectSolverInput<ControlLine>
    {
        public IList<LineSegment> Lines { get; set; }
        public override int Count => Lines == null ? 0 : Lines.Count;

        public override ModelObject NewModelObject()
        {
            return new ControlLine();
        }

        protected override void PreModifyObject(int i, ControlLine line)
        {
            line.Line = Lines[i];
            // ControlLine has its own color enum, so the shared color value is cast to that type.
            line.Color = (ControlLine.ControlLineColorEnum)Colors.ElementAtOrLast(i);
            line.LineType = LineTypes.ElementAtOrLast(i);
            base.PreModifyObject(i, line);
        }
    }
}
