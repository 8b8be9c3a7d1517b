/*
 * Keeps values in numbered slots whose numbers stay fixed while the value is held, so an index
 * returned by Add works as a handle. Freed slots are queued and reused oldest first before the
 * list grows, and a sorted list of occupied slots drives lookup, removal and every enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Alneren.Collections
{
	public class CDataList<T>
	{
		public class CItem
		{
			private int myIndex;
			internal T item;

			internal CItem(int index)
			{
				myIndex = index;
				item = default(T);
			}

			public int Index
			{
				get { return myIndex; }
			}

			public T Item
			{
				get { return item; }
			}
		}

		private List<CItem> myItems;
		private List<int> myActive = new List<int>();
		/// <summary>
		/// Freed slot numbers in the order they were freed; after adding a, b, c (slots 0, 1, 2)
		/// and removing 1, the next Add gets 1.
		/// </summary>
		private Queue<int> myInactive = new Queue<int>();

		public CDataList()
		{
			myItems = new List<CItem>();
		}

		public int Add(T item)
		{
			int index;
			if (myInactive.Count == 0)
			{
				index = myItems.Count;
				myItems.Add(new CItem(index));
			}
			else
			{
				index = myInactive.Dequeue();
			}

			myItems[index].item = item;
			myActive.Add(index);
			// Kept ascending so ActiveIndices can binary-search it and enumerates in slot order.
			myActive.Sort();
			return index;
		}

		public int Count
		{
			get { return myActive.Count; }
		}

		public T this[int index]
		{
			get { return myItems[index].item; }
		}

		public bool IsActive(int index)
		{
			return myActive.Contains(index);
		}

		public IEnumerable<int> ActiveIndices
		{
			get
			{
				int[] active = myActive.ToArray();
				for (int i = 0; i < active.Length; i++)
				{//done this way in case myActive is cleared part way through an iteration
					if (active.Length == myActive.Count && active[i] == myActive[i])
					{//if the active list hasn't changed at this position, the index is still active
						yield return active[i];
					}
					else
					{
						// Reached once the list has changed; the sorted order makes BinarySearch
						// valid here.
						if (myActive.BinarySearch(active[i]) >= 0) //Make sure the index hasnt been removed in the middle of an iteration
							yield return active[i];
					}
				}
			}
		}

		public IEnumerable<CItem> ActiveItems
		{
			get
			{
				foreach (int i in ActiveIndices)
				{
					yield return myItems[i];
				}
			}
		}

		public IEnumerable<T> Active
		{
			get
			{
				foreach (int i in ActiveIndices)
				{
					yield return myItems[i].item;
				}
			}
		}

		public void RemoveAt(int index)
		{
			// Remove returns false for a slot never used or already freed, so a double removal
			// throws.
			if (!myActive.Remove(index))
			{
				throw new ArgumentOutOfRangeException("Index is not active!");
			}

			myInactive.Enqueue(index);
			// The indexer does not check activity, so a freed slot reads as default.
			myItems[index].item = default(T);
		}

		public void Remove(CItem item)
		{
			RemoveAt(item.Index);
		}

		public void Remove(T item)
		{
			for (int i = 0; i < myActive.Count; i++)
			{
				if (myItems[myActive[i]].item.Equals(item))
				{
					RemoveAt(myActive[i]);
					return;
				}
			}

			throw new ArgumentException("Item not within list!");
		}

		public void Clear()
		{
			// Removing here works because ActiveIndices walks a snapshot.
			foreach (int i in ActiveIndices)
			{
				RemoveAt(i);
			}
		}

		/// <summary>
		/// The item's slot, as RemoveAt takes it, or -1.
		/// </summary>
		internal int IndexOf(T item)
		{
			for (int i = 0; i < myActive.Count; i++)
			{
				if (myItems[myActive[i]].item.Equals(item))
				{
					return myActive[i];
				}
			}

			return -1;
		}
	}
}
