// Stand-in for Tekla Structures' Projection: orthogonal projections.
namespace Tekla.Structures.Geometry3d
{
    public static class Projection
    {
        public static Point PointToLine(Point point, Line line)
        {
            Vector d = line.Direction;
            double t = new Vector(point - line.Origin).Dot(d) / d.Dot(d);
            return new Point(line.Origin.X + t * d.X, line.Origin.Y + t * d.Y, line.Origin.Z + t * d.Z);
        }
    }
}
