using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    public static class IListExtensions
    {
        /// <summary>
        /// Walks backward so that RemoveAt does not shift elements that have not been checked yet.
        /// </summary>
        public static void RemoveAll<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (int i = list.Count - 1; i >= 0; --i)
            {
                if (predicate(list[i]))
                {
                    list.RemoveAt(i);
                }
            }
        }

        public static T GetRandomItem<T>(this IList<T> list)
        {
            // The upper bound is exclusive, so every index can be picked. An empty list gives the
            // default value (null for items), which callers treat as "no candidate".
            if (list.Count == 0) return default(T);
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        
        /// <summary>
        /// Shuffles a copy and leaves the source list in its original order.
        /// </summary>
        public static IEnumerable<T> Shuffle<T>(this IList<T> _this)
        {
            var elements = _this.ToList();
            ListUtils.Shuffle(elements);
            return elements;
        } 
    }
}
