/*
 * Keeps a binary heap in a list, with the item the comparer ranks greatest at index 0. A
 * dictionary maps each distinct value to its list index, so Remove can find any value without a
 * scan. Equal values share one record with a count instead of taking extra slots, and Count totals
 * those counts. Swap is the one place that moves records, and it rewrites both dictionary entries,
 * which keeps the map and the list aligned through HeapifyUp and HeapifyDown.
 */
using System;
using System.Collections.Generic;

namespace galneTra.Platform.Standard.Constructs.Heaps
{
    public class IndexedHeap<T>
    {
        private readonly Comparer<T> _comparer;

        private readonly Dictionary<T, int> _items = new Dictionary<T, int>();

        private readonly List<HeapItem> _records = new List<HeapItem>();

        public IndexedHeap(Comparer<T> comparer)
        {
            this._comparer = comparer;
        }


        public IndexedHeap(Comparison<T> comparison)
        {
            this._comparer = Comparer<T>.Create(comparison);
        }

        public IndexedHeap()
        {
            this._comparer = Comparer<T>.Default;
        }

        /// <summary>
        /// Moves a record toward the root while it compares greater than its parent; for index 4
        /// the parent is (4-1)/2 = 1.
        /// </summary>
        private void HeapifyUp(int index)
        {
            int parent;
            while (index > 0)
            {
                parent = (index - 1) / 2;
                if (this._comparer.Compare(this._records[index].Value, this._records[parent].Value) > 0)
                {
                    this.Swap(index, parent);
                }
                else
                {
                    break;
                }

                index = parent;
            }
        }

        private void HeapifyDown(int index)
        {
            int child;

            while (true)
            {
                // Get left child index
                child = index * 2 + 1;

                if (child >= this._records.Count)
                {
                    // If out of tree, stop
                    break;
                }

                // Look for right child and if exists and is bigger than left then use it
                if (child < this._records.Count - 1 &&
                    this._comparer.Compare(this._records[child + 1].Value, this._records[child].Value) > 0)
                {
                    child = child + 1;
                }

                // Check if we have to swap
                if (this._comparer.Compare(this._records[child].Value, this._records[index].Value) > 0)
                {
                    this.Swap(child, index);
                    index = child;
                    continue;
                }

                break;
            }
        }

        private void Swap(int i, int j)
        {
            var temp = this._records[i];
            this._records[i] = this._records[j];
            this._records[j] = temp;

            this._items[this._records[i].Value] = i;
            this._items[this._records[j].Value] = j;
        }

        /// <summary>
        /// A value already present only bumps its record's count, so heap order is untouched;
        /// HeapItem is a class, so IncrementCount changes the stored record rather than a copy.
        /// </summary>
        public void Add(T value)
        {
            if (this._items.TryGetValue(value, out var i))
            {
                this._records[i].IncrementCount();
                ++this.Count;
            }
            else
            {
                this._records.Add(new HeapItem(value));
                ++this.Count;
                this._items[value] = this._records.Count - 1;
                this.HeapifyUp(this._records.Count - 1);
            }
        }

        /// <summary>
        /// Reading an empty heap throws from the list indexer.
        /// </summary>
        public T PeekTop()
        {
            return this._records[0].Value;
        }

        /// <summary>
        /// While the top record's count stays above zero, the duplicate is handed out and the
        /// record keeps its place; only the last copy leaves the tree.
        /// </summary>
        public T PopTop()
        {
            var top = this._records[0];
            top.DecrementCount();
            --this.Count;

            if (top.Count > 0)
            {
                return top.Value;
            }

            // Swap first element with last one
            this.Swap(0, this._records.Count - 1);

            // Remove last child from tree
            this._records.RemoveAt(this._records.Count - 1);
            // This runs after the swap because Swap writes the top value's new index into the map.
            // With one record, Swap(0, 0) changes nothing and HeapifyDown stops at once.
            this._items.Remove(top.Value);

            // Check if out of order
            // Restore heap property looking down 
            this.HeapifyDown(0);
            return top.Value;
        }

        /// <summary>
        /// Returns false for an empty heap or an unknown value; otherwise it takes off one copy and
        /// returns true.
        /// </summary>
        public bool Remove(T value)
        {
            if (this._records.Count == 0)
            {
                return false;
            }

            // A single-copy record already in the last slot is dropped directly, since removing
            // the tail leaves every other position intact.
            var last = this._records[this._records.Count - 1];
            if (last.Value.Equals(value) && last.Count == 1)
            {
                this._records.RemoveAt(this._records.Count - 1);
                this._items.Remove(value);
                --this.Count;
                return true;
            }

            // Find element to remove
            if (!this._items.TryGetValue(value, out var found))
            {
                return false;
            }

            this._records[found].DecrementCount();
            --this.Count;

            if (this._records[found].Count > 0)
            {
                return true;
            }

            // Swap element with last one
            this.Swap(found, this._records.Count - 1);

            // Remove last element from tree
            this._records.RemoveAt(this._records.Count - 1);
            this._items.Remove(value);

            // Rearrange due swap
            // Restore heap property looking up and down
            // We determine the proper direction using parent value
            var parent = (found - 1) / 2;
            if (this._comparer.Compare(this._records[found].Value, this._records[parent].Value) > 0)
            {
                this.HeapifyUp(found);
            }
            else
            {
                this.HeapifyDown(found);
            }

            return true;
        }

        /// <summary>
        /// Counts every copy, so adding the same value twice gives 2 while _records holds one
        /// entry.
        /// </summary>
        public int Count { get; private set; }

        private class HeapItem
        {
            public int Count;
            public T Value;

            public HeapItem(T value)
            {
                this.Value = value;
                this.Count = 1;
            }

            public void IncrementCount()
            {
                ++this.Count;
            }

            public void DecrementCount()
            {
                --this.Count;
            }
        }
    }
}
