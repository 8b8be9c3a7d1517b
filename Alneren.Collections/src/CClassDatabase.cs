/*
 * Stores objects in separate lists keyed by each object's exact runtime type, creating a list the
 * first time a type is looked up. Add, Remove and IndexOf find the list from item.GetType(), while
 * the Count and Active queries either read one type's list or walk every stored type that can be
 * assigned to a requested type. Type, pair and list enumerations first copy the dictionary into a
 * pooled list and yield from that copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alneren.Collections
{
    public class CClassDatabase<BaseClass>
    {
        public void Add(BaseClass item)
        {
            // The key is the runtime type, so a Dog added through an Animal reference is stored
            // under Dog, not Animal.
            var categorizedType = item.GetType();

            var list = GetList(categorizedType);
            list.Add(item);
        }

        public void Remove(BaseClass item)
        {
            var categorizedType = item.GetType();
            var list = GetList(categorizedType);
            list.Remove(item);
        }

        public void RemoveAt(Type t, int index)
        {
            var list = GetList(t);
            list.RemoveAt(index);
        }

        public void RemoveAt<T>(int index)
        {
            var list = GetList(typeof(T));
            list.RemoveAt(index);
        }

        /// <summary>
        /// Every lookup goes through here, so even a count or query for an unseen type adds an
        /// empty list under that type.
        /// </summary>
        private CDataList<BaseClass> GetList(Type t)
        {
            CDataList<BaseClass> list;
            if (!myLists.TryGetValue(t, out list))
            {
                list = new CDataList<BaseClass>();
                myLists.Add(t, list);
            }

            return list;
        }


        /// <summary>
        /// Sums the lists of every stored type; gives 0 when nothing has been added.
        /// </summary>
        public int Count()
        {
            int count = 0;
            foreach (var list in myLists.Values)
            {
                count += list.Count;
            }

            return count;
        }

        /// <summary>
        /// Counts only items whose runtime type is exactly T; use CountAssignableFrom to include
        /// subtypes.
        /// </summary>
        public int Count<T>()
            where T : BaseClass
        {
            return GetList(typeof(T)).Count;
        }

        public int CountAssignableFrom<T>()
            where T : BaseClass
        {
            return this.CountAssignableFrom(typeof(T));
        }


        public int Count(Type t)
        {
            return GetList(t).Count;
        }

        /// <summary>
        /// With lists for Dog (2 items) and Cat (3 items), passing Animal adds both to give 5,
        /// while passing Dog gives 2.
        /// </summary>
        public int CountAssignableFrom(Type t)
        {
            int count = 0;

            foreach (var kvp in KeyValuePairs)
            {
                if (IsAssignable(kvp.Key, t))
                {
                    count += kvp.Value.Count;
                }
            }
            return count;
        }


        public IEnumerable<BaseClass> Active()
        {
            foreach (var list in Values)
            {
                foreach (var item in list.Active)
                {
                    yield return item;
                }
            }
            yield break;
        }

        /// <summary>
        /// Copies the pairs into a pooled list before yielding, so adding a new type during
        /// enumeration does not alter the dictionary being walked. The list goes back to the pool
        /// only once the loop reaches its end.
        /// </summary>
        private IEnumerable<KeyValuePair<Type, CDataList<BaseClass>>> KeyValuePairs
        {
            get
            {
                var keyValuePairs = CGenericListPool.Activate<KeyValuePair<Type, CDataList<BaseClass>>>();
                foreach (var kvp in myLists)
                {
                    keyValuePairs.Add(kvp);
                }

                for (int i = 0; i < keyValuePairs.Count; i++)
                {
                    yield return keyValuePairs[i];
                }

                CGenericListPool.Deactivate(keyValuePairs);
                yield break;
            }
        }

        private IEnumerable<CDataList<BaseClass>> Values
        {
            get
            {
                var values = CGenericListPool.Activate<CDataList<BaseClass>>();

                foreach (var item in myLists.Values)
                {
                    values.Add(item);
                }

                for (int i = 0; i < values.Count; i++)
                {
                    yield return values[i];
                }

                CGenericListPool.Deactivate(values);
                yield break;
            }
        }

        public IEnumerable<T> Active<T>()
            where T : BaseClass
        {
            var list = GetList(typeof(T));

            foreach (var item in list.Active)
            {
                yield return (T)item;
            }

            yield break;
        }

        /// <summary>
        /// Reads as "from can be stored in a to variable": from Dog, to Animal is true; from
        /// Animal, to Dog is false.
        /// </summary>
        private bool IsAssignable(Type from, Type to)
        {
            return to.IsAssignableFrom(from);
        }

        public IEnumerable<T> ActiveAssignableFrom<T>()
            where T : BaseClass
        {
            var t = typeof(T);

            foreach (var kvp in KeyValuePairs)
            {
                if (IsAssignable(kvp.Key, t))
                {
                    foreach (var item in kvp.Value.Active)
                    {
                        yield return (T)item;
                    }
                }
            }

            yield break;
        }

        /// <summary>
        /// Returns the first item found in dictionary order across matching types, or default(T) if
        /// every matching list yields nothing.
        /// </summary>
        public T FirstActiveAssignableFrom<T>()
            where T : BaseClass
        {
            var t = typeof(T);

            foreach (var kvp in KeyValuePairs)
            {
                if (IsAssignable(kvp.Key, t))
                {
                    foreach (var item in kvp.Value.Active)
                    {
                        return (T)item;
                    }
                }
            }

            return default(T);
        }

        public IEnumerable<BaseClass> Active(Type t)
        {
            var list = GetList(t);
            foreach (var item in list.Active)
            {
                yield return item;
            }

            yield break;
        }

        /// <summary>
        /// GetList here only finds lists that already exist, because each type comes from the Types
        /// snapshot.
        /// </summary>
        public IEnumerable<BaseClass> ActiveAssignableFrom(Type t)
        {
            foreach (var type in Types)
            {
                if (IsAssignable(type, t))
                {
                    var list = GetList(type);

                    foreach (var item in list.Active)
                    {
                        yield return item;
                    }
                }
            }

            yield break;
        }

        public IEnumerable<Type> Types
        {
            get
            {
                var types = CGenericListPool.Activate<Type>();
                foreach (var type in myLists.Keys)
                {
                    types.Add(type);
                }

                for (int i = 0; i < types.Count; i++)
                {
                    yield return types[i];
                }

                CGenericListPool.Deactivate(types);
                yield break;
            }
        }

        public void Clear()
        {
            myLists.Clear();
        }

        /// <summary>
        /// Gives back both the runtime type and the position, which together are the arguments
        /// RemoveAt(Type, int) expects.
        /// </summary>
        public void IndexOf(BaseClass item, out Type categorizedType, out int index)
        {
            categorizedType = item.GetType();
            var list = GetList(categorizedType);

            index = list.IndexOf(item);
        }

        private Dictionary<Type, CDataList<BaseClass>> myLists = new Dictionary<Type, CDataList<BaseClass>>();
    }
}
