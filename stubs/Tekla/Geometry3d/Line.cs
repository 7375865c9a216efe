// Stand-in for Tekla Structures' Line: an infinite line through a point in a direction of unit length (the rebar set
// modifiers step a fifth of it into a bar from the bar's end).
namespace Tekla.Structures.Geometry3d
{
    public class Line
    {
        internal Point Origin { get; }
        public Vector Direction { get; }

        public Line(Point p1, Point p2)
        {
            Origin = new Point(p1);
            Direction = new Vector(p2 - p1);
            Direction.Normalize();
        }
    }
}
