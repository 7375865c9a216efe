using System;
using System.Globalization;
using Tekla.Structures.Catalogs;

namespace GTLink.Tools
{
    public static class BoltHelper
    {
        /// <summary>The catalog string of a bolt item: "standard; size".</summary>
        public static string GetBoltString(BoltItem item)
        {
            if (item == null || string.IsNullOrWhiteSpace(item.Standard)) return null;
            return $"{item.Standard}; {item.Size.ToString(CultureInfo.InvariantCulture)}";
        }

        /// <summary>
        /// Finds the bolt catalog item of a "standard; size" string; null when the catalog has no such bolt.
        /// </summary>
        public static BoltItem GetBoltItem(string boltString)
        {
            var values = (boltString ?? "").Split(';');
            if (values.Length < 2 || !double.TryParse(values[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double size))
                return null;
            string standard = values[0].Trim();

            var catalogHandler = new CatalogHandler();
            if (!catalogHandler.GetConnectionStatus()) return null;
            var items = catalogHandler.GetBoltItems();
            while (items.MoveNext())
            {
                if (string.Equals(items.Current.Standard, standard, StringComparison.OrdinalIgnoreCase) && Math.Abs(items.Current.Size - size) < 1e-6)
                    return items.Current;
            }
            return null;
        }
    }
}
