/*
 * Turns each polycurve in Polycurves into a Tekla control polycurve, setting geometry, color and
 * line type per index before the base modify step.
 */
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class ControlPolycurveSolverInput : ControlObjectSolverInput<ControlPolycurve>
    {
        public IList<Polycurve> Polycurves { get; set; }
        /// <summary>
        /// A null polycurve list counts as zero polycurves.
        /// </summary>
        public override int Count => Polycurves == null ? 0 : Polycurves.Count;

        public override ModelObject NewModelObject()
        {
            return new ControlPolycurve();
        }

        protected override void PreModifyObject(int i, ControlPolycurve curve)
        {
            curve.Geometry = Polycurves[i];
            curve.Color = Colors.ElementAtOrLast(i);
            curve.LineType = LineTypes.ElementAtOrLast(i);
            base.PreModifyObject(i, curve);
        }
    }
}
