/*
 * Small shared helpers: a mutable pair, a string null-or-empty extension and an in-place list
 * shuffle.
 */
using System.Collections.Generic;

namespace TabTale
{
    /// <summary>Two values kept together.</summary>
    public class Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair()
        {
        }

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    public static class ListUtils
    {
        /// <summary>Shuffles in place (Fisher-Yates) with the engine's Random, so a seed repeats the order.</summary>
        public static void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // The int Range excludes its max, so i + 1 lets j equal i; at i = 3, j is 0 to 3
                // and the item may stay put.
                int j = UnityEngine.Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
