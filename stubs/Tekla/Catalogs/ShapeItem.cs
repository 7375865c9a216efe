// Stand-in for Tekla Structures' ShapeItem: a shape (a faceted brep) of the catalog, by name.
// ShapeHandler inserts shapes; Select reads one back; Delete removes it.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Catalogs
{
    public enum ShapeUpAxis
    {
        Z_Axis,
        Y_Axis,
        AboveZAxis,
        VisualStart
    }

    public class ShapeItem
    {
        public string Name { get; set; } = string.Empty;
        public FacetedBrep ShapeFacetedBrep { get; set; }
        public ShapeUpAxis UpAxis { get; set; }
        public string Fingerprint { get; internal set; }
        public string GeometryHash { get; internal set; }

        public bool Select()
        {
            lock (CatalogData.Lock)
            {
                ShapeItem stored = CatalogData.Shapes.FirstOrDefault(s => s.Name == Name);
                if (stored == null)
                    return false;
                ShapeFacetedBrep = stored.ShapeFacetedBrep;
                UpAxis = stored.UpAxis;
                Fingerprint = stored.Fingerprint;
                GeometryHash = stored.GeometryHash;
                return true;
            }
        }

        public bool Delete()
        {
            lock (CatalogData.Lock)
                return CatalogData.Shapes.RemoveAll(s => s.Name == Name) > 0;
        }

        internal ShapeItem Copy() => (ShapeItem)MemberwiseClone();

        /// <summary>The brep with its duplicate vertices merged: vertex i of the brep becomes vertices[indexes[i]].</summary>
        private FacetedBrep CreateFinalBrepFromBrepWithNormals(FacetedBrepWithNormals brep, List<Vector> vertices, List<int> indexes)
        {
            int[][] Remap(int[][] wires) => wires.Select(w => w.Select(i => indexes[i]).ToArray()).ToArray();
            return new FacetedBrep(vertices.ToArray(), Remap(brep.OuterWires), brep.InnerWires.ToDictionary(h => h.Key, h => Remap(h.Value)));
        }
    }
}
