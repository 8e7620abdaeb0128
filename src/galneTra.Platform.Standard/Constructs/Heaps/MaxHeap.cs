using System;
using System.Collections.Generic;

namespace galneTra.Platform.Standard.Constructs.Heaps
{
    /// <summary>
    /// Passes the comparisons unchanged. MinHeap builds the same heaps with the arguments swapped.
    /// </summary>
    public static class MaxHeap
    {
        public static Heap<T> Create<T>()
        {
            return new Heap<T>();
        }

        public static Heap<T> Create<T>(Func<T, int> keySelector)
        {
            // The sign of the key comparison orders the items. For example, keys 3 and 7 give a negative value,
            // so 7 ranks above 3.
            return new Heap<T>((x, y) => keySelector(x).CompareTo(keySelector(y)));
        }

        public static Heap<T> Create<T, TKey>(Func<T, TKey> keySelector, Comparer<TKey> keyComparer)
        {
            return new Heap<T>((x, y) => keyComparer.Compare(keySelector(x), keySelector(y)));
        }
        public static Heap<T> Create<T, TKey>(Func<T, TKey> keySelector, Comparison<TKey> keyComparer)
        {
            return new Heap<T>((x, y) => keyComparer(keySelector(x), keySelector(y)));
        }

        public static Heap<T> Create<T, TKey>(Func<T, TKey> keySelector)
        {
            // Keys compare by their type's default ordering.
            return new Heap<T>((x, y) => Comparer<TKey>.Default.Compare(keySelector(x), keySelector(y)));
        }

        public static Heap<T> Create<T>(Comparer<T> comparer)
        {
            return new Heap<T>(comparer);
        }

        public static Heap<T> Create<T>(Comparison<T> comparison)
        {
            return new Heap<T>(comparison);
        }
    }

    public static class MaxIndexedHeap
    {
        /// <summary>
        /// Same key comparison for an IndexedHeap, so the greatest key is on top.
        /// </summary>
        public static IndexedHeap<T> Create<T>(Func<T, int> keySelector)
        {
            return new IndexedHeap<T>((x, y) => keySelector(x).CompareTo(keySelector(y)));
        }
    }
}
