// Stand-in for Tekla Structures' ControlLine: a construction line.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class ControlLine : ModelObject
    {
        public enum ControlLineColorEnum
        {
            YELLOW_RED = -1,
            BLACK,
            WHITE,
            RED,
            GREEN,
            BLUE,
            CYAN,
            YELLOW,
            MAGENTA,
            COLOR5 // named by the link, not among Tekla's documented members
        }

        public ControlLine()
        {
        }

        public ControlLine(LineSegment line, bool isMagnetic)
        {
            Line = line;
            IsMagnetic = isMagnetic;
        }

        public LineSegment Line { get; set; } = new LineSegment();
        public ControlLineColorEnum Color { get; set; }
        public ControlObjectLineType LineType { get; set; }
        public int Extension { get; set; }
        public bool IsMagnetic { get; set; }

        public double Length() => new Vector(Line.Point2 - Line.Point1).GetLength();

        internal override IEnumerable<Point> ExtentPoints() => new[] { Line.Point1, Line.Point2 };
    }
}
