/*
 * Keeps reusable T instances in an active list and an idle queue. Activate reuses a queued item
 * before constructing a new one, and the Deactivate methods move items back to the queue.
 * Enumeration, Count and the indexer see only active items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alneren.Collections
{
	public class CListPool<T> : IEnumerable<T> where T : new()
	{
		public CListPool()
		{
			Initialize(0);
		}
		public CListPool(int initialCapacity)
		{
			Initialize(initialCapacity);
		}
		
		/// <summary>
		/// Pre-fills the idle queue; a capacity of zero or less adds nothing.
		/// </summary>
		private void Initialize(int capacity)
		{
			for (int i = 0; i < capacity; i++)
			{
				myInactive.Enqueue(new T());
			}
		}

		List<T> myActive = new List<T>();
		Queue<T> myInactive = new Queue<T>();

		public T Activate()
		{
			T item;
			if (myInactive.Count > 0)
			{
				item = myInactive.Dequeue();
			}
			else
			{
				item = new T();
			}
			myActive.Add(item);
			return item;
		}

		/// <summary>
		/// Compares with Equals and moves only the first match. It never returns false, because an
		/// item that is not found throws ArgumentException.
		/// </summary>
		public bool Deactivate(T item)
		{
			for (int i = 0; i < myActive.Count; i++)
			{
				if (myActive[i].Equals(item))
				{
					myInactive.Enqueue(item);
					myActive.RemoveAt(i);
					return true;
				}
			}
			throw new System.ArgumentException("Tried to remove an item that is not in the pool or not active.");
		}

		public void Deactivate(int index)
		{
			myInactive.Enqueue(myActive[index]);
			myActive.RemoveAt(index);
		}

		/// <summary>
		/// Unlike DeactivateAll, this also drops idle items, so later Activate calls construct new
		/// instances.
		/// </summary>
		public void Clear()
		{
			myInactive.Clear();
			myActive.Clear();
		}

		public void DeactivateAll()
		{
			for (int i = 0; i < myActive.Count; i++)
			{
				myInactive.Enqueue(myActive[i]);
			}
			myActive.Clear();
		}

		#region IEnumerable<T> Members

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < myActive.Count; i++)
			{
				yield return myActive[i];
			}
		}

		public int Count
		{
			get { return myActive.Count; }
		}

		public T this[int index]
		{
			get
			{
				return myActive[index];
			}
		}
	}
}
