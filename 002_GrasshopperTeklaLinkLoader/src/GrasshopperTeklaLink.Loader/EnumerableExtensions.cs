using System;
using System.Collections.Generic;

namespace GrasshopperTeklaLink.Loader
{
    internal static class EnumerableExtensions
    {
        /// <summary>The items with a key not seen before, in order (the .NET Framework has no DistinctBy).</summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (T item in source)
                if (seen.Add(keySelector(item)))
                    yield return item;
        }
    }
}
