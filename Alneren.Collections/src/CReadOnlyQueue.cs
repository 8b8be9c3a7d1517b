using System.Collections.Generic;

namespace Alneren.Collections
{
    /// <summary>
    /// Creates a read-only view of a queue.
    /// </summary>
    /// <typeparam name="T">The type of objects in the collection.</typeparam>
    public class CReadOnlyQueue<T>
    {
        /// <summary>
        /// Holds the caller's queue itself, not a copy, so later changes to that queue show through
        /// this view.
        /// </summary>
        private readonly Queue<T> myQueue;
        public CReadOnlyQueue(Queue<T> queue)
        {
            myQueue = queue;
        }

        /// <summary>
        /// Dequeues an item so it cannot be read using this R/O structure.
        /// </summary>
        /// <returns>The item that was dequeued.</returns>
        public T Dequeue()
        {
            // Throws when the queue is empty, so check Count first.
            return myQueue.Dequeue();
        }

        /// <summary>
        /// Returns the number of items in the queue.
        /// </summary>
        public int Count
        {
            get
            {
                return myQueue.Count;
            }
        }

        public bool Contains(T item)
        {
            // Compares items with the default equality comparer for T.
            return myQueue.Contains(item);
        }

        /// <summary>
        /// Returns an IEnumerable version of the queue.
        /// </summary>
        public IEnumerable<T> PeekEach
        {
            get
            {
                // This runs lazily: nothing is read until enumeration starts, and changing the
                // queue mid-enumeration makes the enumerator throw.
                foreach (var item in myQueue)
                {
                    yield return item;
                }
            }
        }
    }
}
