/*
 * Keeps a bounded set of disposable values by key, with the most recently read or written entry at
 * the front of a linked list and the least recent at the back. One dictionary finds a key's list
 * node, and a reverse dictionary finds a node's key, so removing the tail entry needs no search.
 * Entries are limited by count and, when a positive size limit is given, by the sum of per-value
 * sizes from the supplied sizer. The cache disposes values it evicts or replaces. Purge and the
 * indexer share one lock, and eviction runs only from inside the setter under that lock.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace Brimeto.Ems.Cross.Types
{

    [Code(Developers.Peter)]
    public class LRUCache<TKey, TValue> : IEnumerable<KeyValuePair<TKey, LinkedListNode<TValue>>>, IEnumerable
        where TValue : class, IDisposable
    {
        Dictionary<TKey, LinkedListNode<TValue>> dict;
        /// <summary>
        /// Maps each node back to its key. Nodes compare by reference, so each node in the list has
        /// one entry here.
        /// </summary>
        Dictionary<LinkedListNode<TValue>, TKey> revdict;
        LinkedList<TValue> list;
        private int entryLimit;
        private int sizeLimit;
        /// <summary>
        /// Running total of the cached values' slot sizes, maintained only while sizeLimit is
        /// positive.
        /// </summary>
        private int currentSize;

        private Func<TValue, int> slotSizeFunc;

        public LRUCache(int entryLimit)
            : this(entryLimit, 0, null)
        {
        }

        private readonly Object locker = new Object();

        public LRUCache(int entryLimit, int sizeLimit, Func<TValue, int> slotSizer)
        {
            // Size tracking runs only while sizeLimit is positive, but any non-zero limit requires
            // a sizer.
            Requires.Argument(sizeLimit == 0 || slotSizer != null, "slotSizer", "If sizeLimit is set, the slotSizer must be provided");
            this.list = new LinkedList<TValue>();
            this.dict = new Dictionary<TKey, LinkedListNode<TValue>>();
            this.revdict = new Dictionary<LinkedListNode<TValue>, TKey>();
            this.entryLimit = entryLimit;
            this.sizeLimit = sizeLimit;
            this.slotSizeFunc = slotSizer;
        }

        public int Capacity
        {
            get
            {
                return entryLimit;
            }
            set
            {
                // Only the setter reads this value, and only when a new key is added.
                entryLimit = value;
            }
        }

        /// <summary>
        /// Removes the least recently used entry from all three structures, subtracts its size when
        /// sizes are tracked, and disposes its value.
        /// </summary>
        private void Evict()
        {
            var last = this.list.Last;
            var key = this.revdict[last];
            if (this.sizeLimit > 0)
            {
                int size = this.slotSizeFunc(last.Value);
                this.currentSize -= size;
            }
            this.dict.Remove(key);
            this.revdict.Remove(last);
            this.list.RemoveLast();
            last.Value.Dispose();
        }

        public void Purge()
        {
            lock (locker)
            {
                // Iterating the list yields the stored values themselves, so each cached value is
                // disposed before the structures are emptied.
                foreach (var node in list)
                {
                    node.Dispose();
                }
                this.dict.Clear();
                this.revdict.Clear();
                this.list.Clear();
                this.currentSize = 0;
            }
        }

        public TValue this[TKey key]
        {
            get
            {
                lock (locker)
                {
                    LinkedListNode<TValue> node;
                    // A hit moves the node to the front, making it the newest entry. A miss
                    // returns null and changes nothing.
                    if (this.dict.TryGetValue(key, out node))
                    {
                        this.list.Remove(node);
                        this.list.AddFirst(node);
                        return node.Value;
                    }
                    return default(TValue);
                }
            }
            set
            {
                lock (locker)
                {
                    LinkedListNode<TValue> node;
                    // The new value's size is computed once and then used by both the replace path
                    // and the insert path.
                    var newSlotSize = (this.sizeLimit > 0) ? this.slotSizeFunc(value) : 0;
                    if (this.dict.TryGetValue(key, out node))
                    {
                        // When the old value is non-null, the total swaps its size for the new
                        // one's. For example, replacing size 40 with size 25 lowers the total by
                        // 15.
                        if ((this.sizeLimit > 0 && node.Value != null))
                        {
                            var oldSlotSize = this.slotSizeFunc(node.Value);
                            this.currentSize -= oldSlotSize;
                            this.currentSize += newSlotSize;
                        }
                        this.list.Remove(node);
                        this.list.AddFirst(node);
                        // The old value is disposed only when a different object replaces it, so
                        // reassigning the same instance keeps it usable.
                        if (node.Value != null && node.Value != value)
                            node.Value.Dispose();
                        node.Value = value;
                        // Eviction takes from the tail and stops at one entry, so the just-updated
                        // node at the front is never evicted here.
                        while (this.sizeLimit > 0 && this.currentSize > this.sizeLimit && this.list.Count > 1)
                            Evict();
                        return;
                    }
                    // Room is made before inserting. For example, with limit 100, total 90 and new
                    // size 30, tail entries are evicted until the total plus 30 is at most 100, or
                    // until the cache is empty.
                    if ((this.sizeLimit > 0))
                        while (this.sizeLimit > 0 && this.currentSize + newSlotSize > this.sizeLimit && this.list.Count > 0)
                            Evict();
                    // The count limit is checked after size eviction, which may already have freed
                    // a slot.
                    if (this.dict.Count >= this.entryLimit)
                        Evict();

                    // The node is added to the list and to both maps together so the three
                    // structures stay in step.
                    node = new LinkedListNode<TValue>(value);
                    this.list.AddFirst(node);
                    this.dict[key] = node;
                    this.revdict[node] = key;
                    this.currentSize += newSlotSize;
                }
            }
        }




        public override string ToString()
        {
            return "LRUCache dict={0} revdict={1} list={2}";
        }



        /// <summary>
        /// Yields key-to-node pairs in dictionary order, not recency order, without taking the lock
        /// or moving any entry.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, LinkedListNode<TValue>>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<TKey, LinkedListNode<TValue>>>)this.dict).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
