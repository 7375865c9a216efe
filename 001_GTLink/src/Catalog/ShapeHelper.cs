/*
 * Looks up a catalog shape that matches a given shape's geometry fingerprint, and rebuilds a
 * shape's faceted brep with its normals deduplicated. GetSimilarShape first checks that both the
 * fingerprint and the brep are known to ShapeHandler. It then scans the catalog for an exact match
 * on Fingerprint or GeometryHash. If none is found, it rescans and compares the text before the
 * first '-' exactly and the number after it within a tolerance. ApplyBrepNormals feeds
 * GetBrepWithNormals, which collects distinct normals through TryAddVectorToList. It then hands
 * them to a non-public ShapeItem method found by reflection.
 */
using Tekla.Structures.Catalogs;
using Tekla.Structures.CatalogInternal;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace GTLink.Catalog
{
    /// <summary>
    /// Helper class for shape operations in Tekla.
    /// </summary>
    public static class ShapeHelper
    {
        /// <summary>
        /// Tries to find a catalog shape with the same geometry fingerprint.
        /// </summary>
        /// <param name="shapeItem">The item.</param>
        /// <returns></returns>
        public static ShapeItem GetSimilarShape(ShapeItem shapeItem)
        {
            ShapeItem shapeItemSpecial = null;
            var fingerprint = Polymesh.Fingerprint(shapeItem.ShapeFacetedBrep);
            // Either pre-check failing ends the search with null before the catalog is enumerated.
            if (!ShapeHandler.ExistsByFingerprint(fingerprint))
            {
                return null;
            }

            if (!ShapeHandler.ExistsByBrep(shapeItem.ShapeFacetedBrep))
            {
                return null;
            }

            var shapeItemEnumerator = new CatalogHandler().GetShapeItems();

            while (shapeItemEnumerator.MoveNext())
            {
                // The first item whose Fingerprint or GeometryHash equals the fingerprint is
                // taken, and the scan stops there.
                if ((shapeItemEnumerator.Current.Fingerprint != null && shapeItemEnumerator.Current.Fingerprint.Equals(fingerprint))
                    || (shapeItemEnumerator.Current.GeometryHash != null && shapeItemEnumerator.Current.GeometryHash.Equals(fingerprint)))
                {
                    shapeItemSpecial = shapeItemEnumerator.Current;
                    break;
                }
            }

            if (shapeItemSpecial == null)
            {
                // Used as an absolute difference. For example, "abc-12.34567" and "abc-12.34570"
                // differ by 0.00003, so they match.
                double TOLERANCE = 0.0001;

                string[] fingerprintParts = fingerprint.Split('-');
                string prefix = fingerprintParts[0];

                double fingerprintValue;
                // If parsing fails, fingerprintValue stays 0.
                double.TryParse(fingerprintParts[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out fingerprintValue);

                // The same enumerator is rewound so the second pass covers the whole catalog
                // again.
                shapeItemEnumerator.Reset();
                while (shapeItemEnumerator.MoveNext())
                {
                    // An item with neither a fingerprint nor a hash gets a default string, so it
                    // still splits into a prefix and a value.
                    string currentFingerprint = shapeItemEnumerator.Current.Fingerprint != null
                        ? shapeItemEnumerator.Current.Fingerprint
                        : (shapeItemEnumerator.Current.GeometryHash != null ? shapeItemEnumerator.Current.GeometryHash : "0-0.0");

                    string[] currentParts = currentFingerprint.Split('-');
                    // Entries without a '-' have no numeric part and are skipped.
                    if (currentParts.Length >= 2)
                    {
                        string currentPrefix = currentParts[0];
                        double currentValue;
                        double.TryParse(currentParts[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out currentValue);

                        if (currentPrefix == prefix && System.Math.Abs(currentValue - fingerprintValue) < TOLERANCE)
                        {
                            shapeItemSpecial = shapeItemEnumerator.Current;
                            break;
                        }
                    }
                }
            }

            return shapeItemSpecial;
        }

        /// <summary>
        /// Applies the Brep normals.
        /// </summary>
        /// <param name="shapeItem">The item.</param>
        public static void ApplyBrepNormals(ShapeItem shapeItem)
        {
            shapeItem.ShapeFacetedBrep = GetBrepWithNormals(shapeItem);
        }

        /// <summary>
        /// Gets the brep with normals.
        /// </summary>
        /// <param name="shapeItem">The item.</param>
        /// <returns></returns>
        private static FacetedBrep GetBrepWithNormals(ShapeItem shapeItem)
        {
            // Only a FacetedBrepWithNormals is rebuilt. Any other brep is returned unchanged.
            var withNormal = shapeItem.ShapeFacetedBrep as FacetedBrepWithNormals;
            if (withNormal == null)
            {
                return shapeItem.ShapeFacetedBrep;
            }

            // vectorList holds each distinct normal once, in first-seen order. vectorIndexList
            // holds one index per vertex entry, pointing into vectorList. For example, normals A,
            // B, A give vectorList [A, B] and indices [0, 1, 0].
            var vector_dict = new Dictionary<Point, int>();
            var vectorIndexList = new List<int>();
            var vectorList = new List<Vector>();

            foreach (var vertex in withNormal.Vertices)
            {
                if (TryAddVectorToList(vertex, vector_dict, vectorIndexList))
                {
                    vectorList.Add(vertex);
                }
            }

            // CreateFinalBrepFromBrepWithNormals not publicly available.
            var method = shapeItem.GetType().GetMethod("CreateFinalBrepFromBrepWithNormals", BindingFlags.NonPublic | BindingFlags.Instance);
            // The rebuilt brep is produced by the reflected instance method from the original
            // brep, the distinct normals and the index list.
            var resultBrep = method.Invoke(shapeItem, new object[] { withNormal, vectorList, vectorIndexList });
            return (FacetedBrep)resultBrep;
        }

        /// <summary>
        /// Tries to add the vector to list.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <param name="vectorDict">The vector dictionary.</param>
        /// <param name="vectorIndexList">The vector index list.</param>
        /// <returns></returns>
        private static bool TryAddVectorToList(Vector vector, Dictionary<Point, int> vectorDict, List<int> vectorIndexList)
        {
            // Returns true only when the vector is new, telling the caller to append it to its own
            // list.
            bool result = false;
            int index;
            if (vectorDict.TryGetValue(vector, out index))
            {
                vectorIndexList.Add(index);
            }
            else
            {
                // The new index equals the dictionary size before the add, so indices run 0, 1, 2
                // and so on. They line up with the caller's vectorList positions.
                int count = vectorDict.Count;
                vectorDict.Add(vector, count);
                vectorIndexList.Add(count);
                result = true;
            }

            return result;
        }
    }
}
