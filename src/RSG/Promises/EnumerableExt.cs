/*
 * Provides small LINQ-style helpers: an empty sequence, and callbacks that run for each element
 * either right away or during enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RSG.Promises
{
    public static class EnumerableExt
    {
		public static IEnumerable<T> Empty<T>()
		{
			return new T[0];
		}

        /// <summary>
        /// Deferred: fn runs for an item only when enumeration reaches it, and again on every new
        /// enumeration.
        /// </summary>
        public static IEnumerable<T> LazyEach<T>(this IEnumerable<T> source, Action<T> fn)
        {
            foreach (var item in source)
            {
                fn(item);
                yield return item;
            }
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T> fn)
        {
            foreach (var item in source)
                fn(item);
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T, int> fn)
        {
            // The index starts at 0 and counts items in enumeration order.
            int index = 0;
            foreach (var item in source)
            {
                fn(item, index);
                index++;
            }
        }
    }
}
