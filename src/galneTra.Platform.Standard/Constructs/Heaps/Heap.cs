using System;
using System.Collections.Generic;

namespace galneTra.Platform.Standard.Constructs.Heaps
{
    /// <summary>
    /// Binary heap whose top is the item the comparison ranks highest (a positive result ranks the
    /// first argument above the second). MaxHeap and MinHeap build it.
    /// </summary>
    public class Heap<T>
    {
        private readonly PriorityQueue<T, T> _queue;

        public Heap(Comparison<T> comparison)
        {
            _queue = new PriorityQueue<T, T>(Comparer<T>.Create((x, y) => comparison(y, x)));
        }

        public Heap(Comparer<T> comparer) : this(comparer.Compare)
        {
        }

        public Heap() : this(Comparer<T>.Default)
        {
        }

        public int Count => _queue.Count;

        public void Add(T value) => _queue.Enqueue(value, value);

        public T PeekTop() => _queue.Peek();

        public T PopTop() => _queue.Dequeue();
    }
}
