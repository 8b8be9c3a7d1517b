/*
 * Gives read access to a CDataList it holds by reference, so later changes to that list show
 * through; it offers lookup, count and the active enumerations but no way to add or remove.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alneren.Collections
{
	public class CReadOnlyDataList<T>
	{
		private CDataList<T> myList;

		public CReadOnlyDataList(CDataList<T> list)
		{
			myList = list;
		}

		public T this[int index]
		{
			get { return myList[index]; }
		}

		public int Count
		{
			get { return myList.Count; }
		}

		public IEnumerable<int> ActiveIndices
		{
			get
			{
				foreach (int i in myList.ActiveIndices)
				{
					yield return i;
				}
			}
		}

		public IEnumerable<T> Active
		{
			get
			{
				foreach (var i in myList.Active)
				{
					yield return i;
				}
			}
		}
	}
}
