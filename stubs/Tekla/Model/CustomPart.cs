// Stand-in for Tekla Structures' CustomPart: a component placed like a part, between two input positions.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class CustomPart : BaseComponent
    {
        private Point _start = new Point();
        private Point _end = new Point();

        public Position Position { get; set; } = new Position();

        public bool GetStartAndEndPositions(ref Point startPoint, ref Point endPoint)
        {
            startPoint = new Point(_start);
            endPoint = new Point(_end);
            return true;
        }

        public bool SetInputPositions(Point startPoint, Point endPoint)
        {
            _start = new Point(startPoint);
            _end = new Point(endPoint);
            return true;
        }
    }
}
