// Stand-in for Tekla Structures' Contour: the contour points of a plate or polybeam.
using System.Collections;

namespace Tekla.Structures.Model
{
    public class Contour
    {
        public ArrayList ContourPoints { get; set; } = new ArrayList();

        public void AddContourPoint(ContourPoint point) => ContourPoints.Add(point);
    }
}
