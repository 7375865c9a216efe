// Stand-in for Tekla Structures' Fitting: a plane that its father part is fitted to. While it exists, the end of its
// father beam that is nearer the plane reaches the plane (the beam keeps its own points); a beam that runs parallel
// to the plane can't be fitted.
using System;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Fitting : Boolean
    {
        public Plane Plane { get; set; } = new Plane();

        public override bool Insert()
        {
            lock (ModelStore.Lock)
                return Fits() && base.Insert();
        }

        public override bool Modify()
        {
            lock (ModelStore.Lock)
                return Fits() && base.Modify();
        }

        /// <summary>Whether the father, when a beam, can be fitted: it doesn't run parallel to the plane.</summary>
        private bool Fits() => !(ModelStore.Find(Father?.Identifier) is Beam beam) || Fit(beam.Line());

        /// <summary>Moves the end of the line that is nearer the plane onto the plane; false when the line runs parallel to it.</summary>
        internal bool Fit(Point[] line)
        {
            Vector normal = Plane.AxisX.Cross(Plane.AxisY), axis = new Vector(line[1] - line[0]);
            double along = normal.Dot(axis);
            if (Math.Abs(along) < 1e-9 * normal.GetLength() * axis.GetLength())
                return false;
            double t = normal.Dot(new Vector(Plane.Origin - line[0])) / along;
            line[t > 0.5 ? 1 : 0] = line[0] + axis * t;
            return true;
        }
    }
}
