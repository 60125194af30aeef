/*
 * Runs an action on every element of a list.
 */
using System;
using System.Collections.Generic;

namespace VellaDor.Utils
{
    public static class CollectionExtensions
    {
        public static void DoForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}
