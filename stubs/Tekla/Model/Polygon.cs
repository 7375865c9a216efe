// Stand-in for Tekla Structures' Polygon (Tekla.Structures.Model): a list of points.
using System.Collections;

namespace Tekla.Structures.Model
{
    public class Polygon
    {
        public ArrayList Points { get; set; } = new ArrayList();
    }
}
