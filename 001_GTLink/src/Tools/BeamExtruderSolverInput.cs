using System;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Tools
{
    /// <summary>
    /// Input for a chain of beams through points, fitted to each other at the inner points.
    /// </summary>
    internal class BeamExtruderSolverInput : PartSolverInput<Beam>
    {
        /// <summary>
        /// How the beam ends meet at the inner points.
        /// SpiritLevel: plumb (vertical) fitting planes along the bisector; Bisector: mitre planes; None: no fittings.
        /// </summary>
        public enum FittingTypeEnum { SpiritLevel, Bisector, None }

        public IList<Point> Points { get; set; }
        public FittingTypeEnum FittingType { get; set; } = FittingTypeEnum.SpiritLevel;

        /// <summary>
        /// n points give n - 1 beams, for example 4 points give 3 beams. Fewer than two points give
        /// none.
        /// </summary>
        public override int Count => Points == null || Points.Count < 2 ? 0 : Points.Count - 1;

        // the fittings hang on the beams, so beams and fittings are rebuilt on each solve
        public override bool AlwaysRegenerate => true;

        public override ModelObject NewModelObject() => new Beam(Beam.BeamTypeEnum.BEAM);

        protected override void PreModifyObject(int i, Beam beam)
        {
            // Beam i runs from point i to point i + 1, so neighbouring beams share a point.
            beam.StartPoint = Points[i];
            beam.EndPoint = Points[i + 1];
            base.PreModifyObject(i, beam);
        }

        protected override bool PostInsertObject(int i, Beam beam)
        {
            if (FittingType != FittingTypeEnum.None)
            {
                // The first beam has no fitting at its start, and the last beam has none at its
                // end. The check i < Count - 1 keeps Points[i + 2] in range, since Count is
                // Points.Count - 1.
                if (i > 0)
                    new Fitting { Father = beam, Plane = GetFittingPlane(Points[i - 1], Points[i], Points[i + 1]) }.Insert();
                if (i < Count - 1)
                    new Fitting { Father = beam, Plane = GetFittingPlane(Points[i], Points[i + 1], Points[i + 2]) }.Insert();
            }

            return base.PostInsertObject(i, beam);
        }

        private Plane GetFittingPlane(Point before, Point joint, Point after)
        {
            var a = GetUnitVector(joint.X - before.X, joint.Y - before.Y, joint.Z - before.Z);
            var b = GetUnitVector(after.X - joint.X, after.Y - joint.Y, after.Z - joint.Z);
            // The sum of the two unit directions lies along the bisector. For example a = (1,0,0)
            // and b = (0,1,0) give the normal (1,1,0), a plane at 45 degrees. SpiritLevel drops Z
            // so the plane stands vertical.
            var normal = new Vector(a.X + b.X, a.Y + b.Y, FittingType == FittingTypeEnum.SpiritLevel ? 0 : a.Z + b.Z);
            // The horizontal sum is near zero when both segments are vertical. The full 3D sum is
            // then tried. If the chain turns straight back, that sum is zero too, and the plane is
            // set square to the incoming segment.
            if (normal.GetLength() < 1e-6)
                normal = new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
            if (normal.GetLength() < 1e-6)
                normal = a;
            normal.Normalize(1);

            // The helper must not be parallel to the normal, or the cross product would vanish.
            // The X axis is used once the normal is nearly vertical, with |Z| at least 0.9.
            var helper = Math.Abs(normal.Z) < 0.9 * normal.GetLength() ? new Vector(0, 0, 1) : new Vector(1, 0, 0);
            var axisX = normal.Cross(helper);
            axisX.Normalize(1);
            // AxisX × AxisY gives back the normal, so the plane faces along it.
            return new Plane { Origin = new Point(joint), AxisX = axisX, AxisY = normal.Cross(axisX) };
        }

        private static Vector GetUnitVector(double x, double y, double z)
        {
            var vector = new Vector(x, y, z);
            vector.Normalize(1);
            return vector;
        }
    }
}
