// Stand-in for Tekla Structures' SurfaceTreatment: a treated area, a contour on a face of its father part.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class SurfaceTreatment : ModelObject
    {
        public enum SurfaceTypeEnum
        {
            SIMPLE, // named by the link, not among Tekla's documented members
            CONCRETE_FINISH,
            SPECIAL_MIX,
            TILE_SURFACE,
            STEEL_FINISH
        }

        public enum SurfaceColorEnum
        {
            DEFAULT0, // named by the link, as C3, not among Tekla's documented members
            WHITE,
            RED,
            GREEN,
            BLUE,
            CYAN,
            YELLOW,
            MAGENTA,
            C3
        }

        public ModelObject Father { get; set; }
        public Contour Polygon { get; set; } = new Contour();
        public Point StartPoint { get; set; } = new Point();
        public Point EndPoint { get; set; } = new Point();
        public string Name { get; set; } = string.Empty;
        public SurfaceTypeEnum Type { get; set; }
        public SurfaceColorEnum Color { get; set; }
        public double Thickness { get; set; }

        internal override IEnumerable<ModelObject> HangsOn() => new[] { Father };

        internal override IEnumerable<Point> ExtentPoints() => Polygon.ContourPoints.Cast<Point>();
    }
}
