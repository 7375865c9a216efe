/*
 * LINQ-style extension methods that drop repeated elements, either across the whole sequence or
 * only between neighbours, and that read an element by index while clamping an index past the end
 * to the last element. The three filtering methods are lazy iterators, so they run only as the
 * result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace GTLink.Tools
{
    public static class MoreLINQ
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(
    this IEnumerable<TSource> source,
    Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> knownKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // Add returns false for a key already seen, so only the first element with each
                // key is yielded, even when the duplicates are not adjacent.
                if (knownKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        public static IEnumerable<T> ConsecutiveDistict<T>(this IEnumerable<T> source)
        {
            bool first = true;
            T last = default(T);

            foreach (T element in source)
            {
                // The first flag is needed because default(T) could equal a real first element,
                // such as 0 for int. For 1,1,2,1 this yields 1,2,1.
                if (first || !object.Equals(element, last))
                {
                    yield return element;
                    last = element;
                    first = false;
                }
            }
        }
        public static IEnumerable<TSource> ConsecutiveDistictBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector)
        {
            bool first = true;
            TKey lastKey = default(TKey);
            foreach (TSource element in source)
            {
                TKey thisKey = keySelector(element);
                if (first || !object.Equals(thisKey, lastKey))
                {
                    yield return element;
                    lastKey = thisKey;
                    first = false;
                }
            }
        }

        public static T ElementAtOrLast<T>(this IEnumerable<T> source, int index)
        {
            // An index past the end clamps to the last element: index 5 on three elements reads
            // element 2. An empty source gives -1, and ElementAt throws.
            return source.ElementAt(Math.Min(index, source.Count() - 1));
        }
        public static T ElementAtOrLast<T>(this IList<T> source, int index)
        {
            return source[Math.Min(index, source.Count - 1)];
        }

        public static T ElementAtOrLastOrDefault<T>(this IEnumerable<T> source, int index)
        {
            // Checking for an empty source first means the clamp never reaches -1.
            if (!source.Any()) return default(T);
            return source.ElementAt(Math.Min(index, source.Count() - 1));
        }
        public static T ElementAtOrLastOrDefault<T>(this IList<T> source, int index)
        {
            return source.Count > 0 ? source[Math.Min(index, source.Count - 1)] : default(T);
        }
    }
}
