/*
 * Keeps a set of distinct items as the keys of a ConcurrentDictionary whose values are always 0,
 * so each set operation is one dictionary call that concurrent threads can make without locking of
 * their own. The explicit ICollection members forward to the public ones or to the key collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace galneTra.Platform.Standard.Constructs.Data
{
    public class ConcurrentHashSet<T> : ICollection<T>
    {
        private readonly ConcurrentDictionary<T, int> _inner;

        public ConcurrentHashSet()
        {
            _inner = new ConcurrentDictionary<T, int>();
        }

        public ConcurrentHashSet(IEqualityComparer<T> comparer)
        {
            _inner = new ConcurrentDictionary<T, int>(comparer);
        }

        public int Count => _inner.Count;

        bool ICollection<T>.IsReadOnly => false;

        /// <summary>
        /// Returns false for a duplicate and leaves the set unchanged; a null item throws from the
        /// dictionary.
        /// </summary>
        public bool Add(T item)
        {
            return _inner.TryAdd(item, 0);
        }

        public void Clear()
        {
            _inner.Clear();
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        public bool Contains(T item)
        {
            return _inner.ContainsKey(item ?? throw new ArgumentNullException(nameof(item)));
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            _inner.Keys.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            return _inner.TryRemove(item, out _);
        }

        /// <summary>
        /// Enumerates the dictionary's Keys collection, which is a copy taken when read, so later
        /// adds and removes do not appear mid-loop.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _inner.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
