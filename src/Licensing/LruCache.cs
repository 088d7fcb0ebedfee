/*
 * Keeps up to a fixed number of key-value pairs and evicts the least recently used one when full.
 * The dictionary holds the values, while the linked list holds keys in recency order with the
 * newest at its head; Add and Get move a key to the head, and eviction takes the tail.
 */
namespace Licensing
{
    using System.Collections.Generic;

    public class LruCache<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> items;
        private int capacity;
        private readonly LinkedList<TKey> order = new LinkedList<TKey>();

        public LruCache(int aCapacity)
        {
            items = new Dictionary<TKey, TValue>();
            capacity = aCapacity;
        }

        public void Add(TKey aKey, TValue aValue)
        {
            // Eviction happens before insertion: with capacity 2 holding A then B, adding C
            // removes A, the tail.
            if (items.Count >= capacity)
            {
                RemoveOldest();
            }

            order.AddFirst(aKey);
            items.Add(aKey, aValue);
        }

        private void RemoveOldest()
        {
            var node = order.Last;
            items.Remove(node.Value);
            order.RemoveLast();
        }

        public void Remove(TKey aKey)
        {
            items.Remove(aKey);
            order.Remove(aKey);
        }

        public TValue Get(TKey aKey)
        {
            var ret = items[aKey];
            var node = order.Find(aKey);
            if (node != order.First)
            {
                order.Remove(node);
                order.AddFirst(node);
            }

            return ret;
        }

        public bool ContainsKey(TKey aKey)
        {
            return items.ContainsKey(aKey);
        }
    }
}
