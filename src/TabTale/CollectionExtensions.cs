using System;
using System.Collections.Generic;

namespace TabTale
{
    public static class CollectionExtensions
    {
        /// <summary>The value under the key, or the type's default when the key is absent.</summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items) action(item);
        }
    }
}
