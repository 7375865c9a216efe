// Stand-in for Tekla Structures' Beam: a part along a line from its start point to its end point, as its fittings cut it.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model
{
    public class Beam : Part
    {
        public enum BeamTypeEnum
        {
            BEAM,
            PANEL,
            STRIP_FOOTING,
            PAD_FOOTING,
            COLUMN
        }

        public Beam()
        {
        }

        public Beam(BeamTypeEnum type)
        {
            Type = type;
        }

        public Beam(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public BeamTypeEnum Type { get; set; }
        public Point StartPoint { get; set; } = new Point();
        public Point EndPoint { get; set; } = new Point();
        public Offset StartPointOffset { get; set; } = new Offset();
        public Offset EndPointOffset { get; set; } = new Offset();

        internal override List<List<Point>> Faces() => PartGeometry.Swept(Line(), Profile.ProfileString, Position);

        /// <summary>A beam also needs a length: its start and end points apart.</summary>
        internal override bool Acceptable() => base.Acceptable() && StartPoint != null && EndPoint != null && !StartPoint.Equals(EndPoint);

        public override CoordinateSystem GetCoordinateSystem()
        {
            Point[] line = Line();
            PartGeometry.Axes(line[0], line[1], out Vector x, out Vector y, out Vector z);
            return new CoordinateSystem(line[0], x, y);
        }

        /// <summary>The start and end points moved by their offsets, then cut or extended by the fittings on the beam.</summary>
        internal Point[] Line()
        {
            PartGeometry.Axes(StartPoint, EndPoint, out Vector x, out Vector y, out Vector z);
            var line = new[] { PartGeometry.Offset(StartPoint, StartPointOffset, x, y, z), PartGeometry.Offset(EndPoint, EndPointOffset, x, y, z) };
            foreach (Fitting fitting in ModelStore.All().OfType<Fitting>().Where(f => Identifier.ID > 0 && f.Father?.Identifier.ID == Identifier.ID))
                fitting.Fit(line);
            return line;
        }
    }
}
