// Stand-in for Tekla Structures' Grid: the grid lines' coordinates and labels from an origin, along the grid's own axes.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Grid : ModelObject
    {
        public string Name { get; set; } = string.Empty;
        public Point Origin { get; set; } = new Point();
        public string CoordinateX { get; set; } = string.Empty;
        public string CoordinateY { get; set; } = string.Empty;
        public string CoordinateZ { get; set; } = string.Empty;
        public string LabelX { get; set; } = string.Empty;
        public string LabelY { get; set; } = string.Empty;
        public string LabelZ { get; set; } = string.Empty;
        public double ExtensionLeftX { get; set; }
        public double ExtensionLeftY { get; set; }
        public double ExtensionLeftZ { get; set; }
        public double ExtensionRightX { get; set; }
        public double ExtensionRightY { get; set; }
        public double ExtensionRightZ { get; set; }
        public bool IsMagnetic { get; set; }

        /// <summary>The grid's own X and Y axes; a grid moved by Operation.MoveObject turns with them.</summary>
        internal Vector AxisX { get; set; } = new Vector(1, 0, 0);
        internal Vector AxisY { get; set; } = new Vector(0, 1, 0);

        public override CoordinateSystem GetCoordinateSystem() => new CoordinateSystem(new Point(Origin), new Vector(AxisX), new Vector(AxisY));
    }
}
