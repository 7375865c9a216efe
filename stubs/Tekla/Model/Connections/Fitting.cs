// Stand-in for Tekla Structures' Fitting: a plane that its father part is fitted to. Inserted or modified, it moves
// the end of its father beam that is nearer the plane onto the plane; a beam that runs parallel to the plane can't be fitted.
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
                return Fit() && base.Insert();
        }

        public override bool Modify()
        {
            lock (ModelStore.Lock)
                return Fit() && base.Modify();
        }

        private bool Fit()
        {
            if (!(ModelStore.Find(Father?.Identifier) is Beam beam))
                return true;
            Vector normal = Plane.AxisX.Cross(Plane.AxisY), axis = new Vector(beam.EndPoint - beam.StartPoint);
            double along = normal.Dot(axis);
            if (Math.Abs(along) < 1e-9 * normal.GetLength() * axis.GetLength())
                return false;
            double t = normal.Dot(new Vector(Plane.Origin - beam.StartPoint)) / along;
            Point onPlane = beam.StartPoint + axis * t;
            if (t > 0.5)
                beam.EndPoint = onPlane;
            else
                beam.StartPoint = onPlane;
            return true;
        }
    }
}
