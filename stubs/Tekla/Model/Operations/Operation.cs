// Stand-in for Tekla Structures' Operation: model operations on the in-memory model (split, combine, move,
// bent plates from two plates) and the test of an object against a selection filter.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tekla.Structures.Filtering;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model.Operations
{
    public static class Operation
    {
        /// <summary>Splits the beam at the point: the beam ends there, a copy of it runs on to the old end. Returns the copy;
        /// null when the point is not on the beam between its ends.</summary>
        public static Beam Split(Beam beam, Point point)
        {
            double length = Distance(beam.StartPoint, beam.EndPoint);
            double toStart = Distance(beam.StartPoint, point), toEnd = Distance(point, beam.EndPoint);
            if (toStart < 0.001 || toEnd < 0.001 || toStart + toEnd - length > 0.001)
                return null;
            var part = (Beam)beam.Copy();
            part.Identifier = new Identifier();
            part.StartPoint = new Point(point);
            beam.EndPoint = new Point(point);
            return beam.Modify() && part.Insert() ? part : null;
        }

        /// <summary>Joins the second beam to the first: the first runs between their farthest ends; the second is deleted.</summary>
        public static Beam Combine(Beam beam, Beam other)
        {
            Point middle = new Point((other.StartPoint.X + other.EndPoint.X) / 2, (other.StartPoint.Y + other.EndPoint.Y) / 2, (other.StartPoint.Z + other.EndPoint.Z) / 2);
            bool keepStart = Distance(beam.StartPoint, middle) >= Distance(beam.EndPoint, middle);
            Point kept = keepStart ? beam.StartPoint : beam.EndPoint;
            Point far = new Point(Distance(other.StartPoint, kept) >= Distance(other.EndPoint, kept) ? other.StartPoint : other.EndPoint);
            if (keepStart)
                beam.EndPoint = far;
            else
                beam.StartPoint = far;
            return beam.Modify() && other.Delete() ? beam : null;
        }

        /// <summary>Moves the object from one coordinate system to another: its points move, its vectors turn.</summary>
        public static bool MoveObject(ModelObject modelObject, CoordinateSystem startCoordinateSystem, CoordinateSystem endCoordinateSystem)
        {
            Matrix toLocal = MatrixFactory.ToCoordinateSystem(startCoordinateSystem);
            Matrix toGlobal = MatrixFactory.FromCoordinateSystem(endCoordinateSystem);
            Point Move(Point p) => toGlobal.Transform(toLocal.Transform(p));
            foreach (PropertyInfo property in modelObject.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                if (property.GetValue(modelObject) is Vector v)
                    property.SetValue(modelObject, new Vector(Move(v) - Move(new Point())));
                else if (property.GetValue(modelObject) is Point p && property.PropertyType == typeof(Point))
                    property.SetValue(modelObject, Move(p));
            }
            if (modelObject is Grid grid)
            {
                grid.AxisX = new Vector(Move(grid.AxisX) - Move(new Point()));
                grid.AxisY = new Vector(Move(grid.AxisY) - Move(new Point()));
            }
            return modelObject.Modify();
        }

        /// <summary>A bent plate of the legs of both parts (plates or bent plates), with the first part's properties;
        /// it is inserted and the two parts are deleted.</summary>
        public static BentPlate CreateBentPlateByParts(Part part1, Part part2)
        {
            var plate = new BentPlate();
            foreach (PropertyInfo property in typeof(Part).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanWrite))
                property.SetValue(plate, property.GetValue(part1));
            List<Contour> legs = Legs(part1).Concat(Legs(part2)).ToList();
            if (legs.Count == 0)
                return null;
            plate.Geometry = new ConnectiveGeometry(legs[0]);
            legs.Skip(1).ToList().ForEach(l => plate.Geometry.Legs.Add(l));
            if (!plate.Insert())
                return null;
            part1.Delete();
            part2.Delete();
            return plate;
        }

        /// <summary>Whether the object passes the selection filter of this name (a .SObjGrp file in the model's folders).</summary>
        public static bool ObjectMatchesToFilter(ModelObject modelObject, string filterName) =>
            Filter.Load(filterName)?.Matches(modelObject) ?? false;

        private static IEnumerable<Contour> Legs(Part part) =>
            part is ContourPlate plate ? new[] { plate.Contour }
            : part is BentPlate bent && bent.Geometry != null ? bent.Geometry.Legs
            : Enumerable.Empty<Contour>();

        private static double Distance(Point a, Point b) => new Vector(a - b).GetLength();
    }
}
