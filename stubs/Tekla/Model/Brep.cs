// Stand-in for Tekla Structures' Brep (an item): a shape from the catalog, placed from its start point along the
// line to its end point.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.StandIn;

namespace Tekla.Structures.Model
{
    public class Brep : Part
    {
        public Point StartPoint { get; set; } = new Point();
        public Point EndPoint { get; set; } = new Point();
        public Offset StartPointOffset { get; set; } = new Offset();
        public Offset EndPointOffset { get; set; } = new Offset();

        /// <summary>The item's shape in the catalog (names are matched as the link writes them, in any case); null when there is none.</summary>
        private ShapeItem Shape()
        {
            lock (CatalogData.Lock)
                return CatalogData.Shapes.FirstOrDefault(s => string.Equals(s.Name, Profile.ProfileString, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Tekla takes an item only with a shape of the catalog.</summary>
        internal override bool Acceptable() => base.Acceptable() && Shape() != null;

        internal override List<List<Point>> Faces()
        {
            ShapeItem shape = Shape();
            if (shape?.ShapeFacetedBrep == null)
                return new List<List<Point>>();
            CoordinateSystem cs = GetCoordinateSystem();
            Vector z = cs.AxisX.Cross(cs.AxisY);
            return shape.ShapeFacetedBrep.Faces.Select(f => f.Vertices.Select(p => cs.Origin + cs.AxisX * p.X + cs.AxisY * p.Y + z * p.Z).ToList()).ToList();
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            PartGeometry.Axes(StartPoint, EndPoint, out Vector x, out Vector y, out Vector z);
            return new CoordinateSystem(PartGeometry.Offset(StartPoint, StartPointOffset, x, y, z), x, y);
        }
    }
}
