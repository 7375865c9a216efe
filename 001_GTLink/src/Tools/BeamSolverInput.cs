/*
 * Describes beams by lists of start and end points. Count comes from the start points, and each
 * beam i gets its points before the base part preparation runs.
 */
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Tools
{
    /// <summary>
    /// Input for straight beams, columns, panels and footings between start and end points.
    /// </summary>
    internal class BeamSolverInput : PartSolverInput<Beam>
    {
        public IList<Point> StartPoints { get; set; }
        public IList<Point> EndPoints { get; set; }
        public Beam.BeamTypeEnum BeamType { get; set; } = Beam.BeamTypeEnum.BEAM;

        /// <summary>
        /// EndPoints does not affect the count; it is read with the same index as StartPoints.
        /// </summary>
        public override int Count => StartPoints == null ? 0 : StartPoints.Count;

        public override ModelObject NewModelObject() => new Beam(BeamType);

        protected override void PreModifyObject(int i, Beam beam)
        {
            // Without start points the beam's points aren't set, so an existing beam keeps its
            // geometry.
            if (StartPoints != null && StartPoints.Any())
            {
                beam.StartPoint = StartPoints.ElementAtOrLast(i);
                beam.EndPoint = EndPoints.ElementAtOrLast(i);
            }

            base.PreModifyObject(i, beam);
        }
    }
}
