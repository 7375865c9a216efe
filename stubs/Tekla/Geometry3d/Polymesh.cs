// Stand-in for Tekla Structures' Polymesh: a geometric fingerprint of a FacetedBrep, "V<vertices>F<faces>-<area>".
using System.Globalization;

namespace Tekla.Structures.Geometry3d
{
    public static class Polymesh
    {
        public static string Fingerprint(FacetedBrep brep)
        {
            double area = 0.0;
            foreach (int[] wire in brep.OuterWires)
                for (int i = 1; i + 1 < wire.Length; i++)
                {
                    Vector a = brep.Vertices[wire[0]], b = brep.Vertices[wire[i]], c = brep.Vertices[wire[i + 1]];
                    area += new Vector(b - a).Cross(new Vector(c - a)).GetLength() / 2;
                }
            int faces = brep.OuterWires.Length;
            return $"V{brep.Vertices.Count}F{faces}-" + area.ToString("0.####", CultureInfo.InvariantCulture);
        }
    }
}
