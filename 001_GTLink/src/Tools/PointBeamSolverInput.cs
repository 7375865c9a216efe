/*
 * Creates one column-type beam per point in Points, each rising Height along global Z from its
 * point. Depth and plane positions are centred on the beam axis.
 */
using System.Collections.Generic;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Tools
{
    internal class PointBeamSolverInput : PartSolverInput<Beam>
    {
        public double Height { get; set; }
        public IList<Point> Points { get; set; }
        public override int Count => Points == null ? 0 : Points.Count;

        public override ModelObject NewModelObject()
        {
            var beam = new Beam(Beam.BeamTypeEnum.COLUMN)
            {
                Position =
                {
                    Depth = Position.DepthEnum.MIDDLE,
                    Plane = Position.PlaneEnum.MIDDLE
                }
            };
            return beam;
        }

        protected override void PreModifyObject(int i, Beam beam)
        {
            var height = new Point(0, 0, Height);
            
            beam.StartPoint = Points[i];
            // For example, the point (1000, 2000, 0) with Height 3000 gives an end point of (1000,
            // 2000, 3000).
            beam.EndPoint = Points[i] + height;
            base.PreModifyObject(i, beam);
        }
    }
}
