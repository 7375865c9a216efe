// Stand-in for Tekla Structures' LoftedPlate: a plate lofted through its base curves; its solid is the lofted
// surface, a quad between each two curves' like points.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class LoftedPlate : Part
    {
        public enum LoftedPlateFaceTypeEnum
        {
            FACETYPE_SMOOTH
        }

        public List<ICurve> BaseCurves { get; set; } = new List<ICurve>();
        public LoftedPlateFaceTypeEnum FaceType { get; set; }

        internal override List<List<Point>> Faces()
        {
            var faces = new List<List<Point>>();
            List<List<Point>> curves = BaseCurves.Select(Points).ToList();
            for (int i = 0; i + 1 < curves.Count; i++)
            {
                List<Point> a = curves[i], b = curves[i + 1];
                // When two neighbouring curves have unequal point counts, only their ends are
                // joined by one flat quad, whereas Tekla lofts a smooth surface along the whole
                // curves.
                if (a.Count != b.Count)
                {
                    a = new List<Point> { a.First(), a.Last() };
                    b = new List<Point> { b.First(), b.Last() };
                }
                for (int k = 0; k + 1 < a.Count; k++)
                    faces.Add(new List<Point> { a[k], a[k + 1], b[k + 1], b[k] });
            }
            return faces;
        }

        private static List<Point> Points(ICurve curve)
        {
            switch (curve)
            {
                case Polycurve polycurve: return polycurve.SelectMany(Points).Distinct().ToList();
                case Arc arc: return new List<Point> { arc.StartPoint, arc.ArcMiddlePoint, arc.EndPoint };
                default: return new List<Point> { curve.StartPoint, curve.EndPoint };
            }
        }
    }
}
