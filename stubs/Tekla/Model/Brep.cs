// Stand-in for Tekla Structures' Brep (an item): a shape from the catalog, placed from its start point along the
// line to its end point, its up axis up, turned and moved by its position.
using System;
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

        /// <summary>The shape placed at the start point, its X along the line and its up axis (its Z, or else its Y) up
        /// (the item's Y axis turned by the rotation about the line), moved by the depth and plane offsets.</summary>
        internal override List<List<Point>> Faces()
        {
            ShapeItem shape = Shape();
            if (shape?.ShapeFacetedBrep == null)
                return new List<List<Point>>();
            CoordinateSystem cs = GetCoordinateSystem();
            Vector x = cs.AxisX, y = cs.AxisY, z = x.Cross(y);
            double angle = ((int)Position.Rotation - 1) * Math.PI / 2 + Position.RotationOffset * Math.PI / 180;
            Vector up = y * Math.Cos(angle) + z * Math.Sin(angle), across = z * Math.Cos(angle) - y * Math.Sin(angle);
            Point origin = cs.Origin + y * Position.DepthOffset + z * Position.PlaneOffset;
            bool zUp = shape.UpAxis == ShapeUpAxis.Z_Axis || shape.UpAxis == ShapeUpAxis.AboveZAxis;
            return shape.ShapeFacetedBrep.Faces.Select(f => f.Vertices.Select(p =>
                origin + x * p.X + (zUp ? up * p.Z - across * p.Y : up * p.Y + across * p.Z)).ToList()).ToList();
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            PartGeometry.Axes(StartPoint, EndPoint, out Vector x, out Vector y, out Vector z);
            return new CoordinateSystem(PartGeometry.Offset(StartPoint, StartPointOffset, x, y, z), x, y);
        }
    }
}
