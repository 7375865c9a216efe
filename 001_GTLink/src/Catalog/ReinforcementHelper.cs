using System;
using Tekla.Structures.Catalogs;

namespace GTLink.Catalog
{
    public static class ReinforcementHelper
    {
        /// <summary>The catalog string of a rebar item: "grade; size".</summary>
        public static string GetRebarString(RebarItem item)
        {
            if (item == null) return null;
            return $"{item.Grade}; {item.Size}";
        }

        /// <summary>
        /// Finds the rebar catalog item of a "grade; size" string, or of a single size (the first match); null when the
        /// catalog has none. A grade alone names no one item (its sizes differ in bend radius), so it finds none.
        /// </summary>
        public static RebarItem GetRebarItem(string rebarString)
        {
            var values = (rebarString ?? "").Split(';');
            string first = values[0].Trim();
            // "B500B; 12" gives grade B500B and size 12. "12" alone is read as a size. Parts after
            // the second are ignored.
            string size = values.Length > 1 ? values[1].Trim() : null;
            // A null or blank string finds nothing without opening the catalog.
            if (first.Length == 0) return null;

            var catalogHandler = new CatalogHandler();
            if (!catalogHandler.GetConnectionStatus()) return null;
            var items = catalogHandler.GetRebarItems();
            while (items.MoveNext())
            {
                var item = items.Current;
                // Comparisons ignore case, and the first catalog match is returned.
                if (size == null ? string.Equals(item.Size, first, StringComparison.OrdinalIgnoreCase)
                    : string.Equals(item.Grade, first, StringComparison.OrdinalIgnoreCase) && string.Equals(item.Size, size, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return null;
        }
    }
}
