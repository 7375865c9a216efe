// Stand-in for Tekla Structures' LineSegment: a straight segment between two points.
namespace Tekla.Structures.Geometry3d
{
    public class LineSegment : ICurve
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }

        public LineSegment()
            : this(new Point(), new Point())
        {
        }

        public LineSegment(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }

        public Point StartPoint => Point1;
        public Point EndPoint => Point2;

        public double Length() => new Vector(Point2.X - Point1.X, Point2.Y - Point1.Y, Point2.Z - Point1.Z).GetLength();
    }
}
