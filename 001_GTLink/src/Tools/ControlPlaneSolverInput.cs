/*
 * Turns each model plane in Planes into a Tekla control plane. Unlike the arc and line inputs, it
 * sets no color or line type.
 */
using System.Collections.Generic;
using Tekla.Structures.Model;
using Plane = Tekla.Structures.Model.Plane;

namespace GTLink.Tools
{
    internal class ControlPlaneSolverInput : ControlObjectSolverInput<ControlPlane>
    {
        public IList<Plane> Planes { get; set; }
        /// <summary>
        /// A null plane list counts as zero.
        /// </summary>
        public override int Count => Planes == null ? 0 : Planes.Count;

        public override ModelObject NewModelObject()
        {
            return new ControlPlane();
        }

        protected override void PreModifyObject(int i, ControlPlane plane)
        {
            plane.Plane = Planes[i];
            base.PreModifyObject(i, plane);
        }
    }
}
