// Stand-in for Tekla Structures' ShapeHandler: inserts shapes into the stand-in's catalog and finds them by geometry.
using System.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.CatalogInternal
{
    public static class ShapeHandler
    {
        /// <summary>Adds the shape (a copy) to the catalog, replacing one of the same name; shapes may share a geometry.</summary>
        public static bool InsertShapeAllowGeometricDuplicates(ref ShapeItem shapeItem)
        {
            if (string.IsNullOrWhiteSpace(shapeItem.Name) || shapeItem.ShapeFacetedBrep == null)
                return false;
            shapeItem.Fingerprint = Polymesh.Fingerprint(shapeItem.ShapeFacetedBrep);
            string name = shapeItem.Name;
            lock (CatalogData.Lock)
            {
                CatalogData.Shapes.RemoveAll(s => s.Name == name);
                CatalogData.Shapes.Add(shapeItem.Copy());
            }
            return true;
        }

        public static bool ExistsByFingerprint(string fingerprint)
        {
            lock (CatalogData.Lock)
                return CatalogData.Shapes.Any(s => s.Fingerprint == fingerprint);
        }

        public static bool ExistsByBrep(FacetedBrep brep) => ExistsByFingerprint(Polymesh.Fingerprint(brep));
    }
}
