/*
 * Builds heaps whose top is the smallest item by passing the comparison with its arguments
 * swapped, which inverts every comparison result.
 */
using System;
using System.Collections.Generic;

namespace galneTra.Platform.Standard.Constructs.Heaps
{
    public static class MinHeap
    {
        public static Heap<T> Create<T>()
        {
            return new Heap<T>((x, y) => Comparer<T>.Default.Compare(y, x));
        }

        public static Heap<T> Create<T>(Func<T, int> keySelector)
        {
            // Keys 3 and 7 give a positive result, so 3 ranks above 7.
            return new Heap<T>((x, y) => keySelector(y).CompareTo(keySelector(x)));
        }

        public static Heap<T> Create<T>(Comparison<T> comparison)
        {
            return new Heap<T>((x, y) => comparison(y, x));
        }
    }

    public static class MinIndexedHeap
    {
        /// <summary>
        /// IndexedHeap lifts an item while Compare is positive. With keys 2 and 9, the call gives
        /// 9.CompareTo(2) &gt; 0, so 2 ends up on top.
        /// </summary>
        public static IndexedHeap<T> Create<T>(Func<T, int> keySelector)
        {
            return new IndexedHeap<T>((x, y) => keySelector(y).CompareTo(keySelector(x)));
        }
    }
}
