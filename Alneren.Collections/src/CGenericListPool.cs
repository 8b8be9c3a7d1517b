/*
 * Recycles List<T> instances per element type: Activate hands out a queued list or a new one, and
 * Deactivate clears a list and queues it for reuse. Each element type gets its own queue, created
 * on first use by GetQueue and held in a shared static dictionary.
 */
using System.Collections.Generic;
using System.Reflection;
using System;

namespace Alneren.Collections
{
    public static class CGenericListPool
    {
        static Dictionary<Type, Queue<object>> myQueues = new Dictionary<Type, Queue<object>>();

        public static List<T> Activate<T>()
        {
            Type type = typeof(T);
            Queue<object> listQueue = GetQueue(type);

            if (listQueue.Count > 0)
            {
                // The cast holds because Deactivate queues lists only under their element type.
                return (List<T>)listQueue.Dequeue();
            }
            else
            {
                return new List<T>();
            }
        }

        private static Queue<object> GetQueue(Type t)
        {
            Queue<object> listQueue;
            if (!myQueues.TryGetValue(t, out listQueue))
            {
                listQueue = new Queue<object>();
                myQueues.Add(t, listQueue);
            }
            return listQueue;
        }

        public static void Deactivate<T>(List<T> genericList)
        {
            // Cleared before queuing, so a list handed out again starts empty.
            genericList.Clear();
            Type genericType = genericList.GetType();

            // For a List<T> the first generic argument is T, the same key Activate looks up with
            // typeof(T).
            Queue<object> listQueue = GetQueue(genericType.GetGenericArguments()[0]);
            listQueue.Enqueue(genericList);
        }
    }
}
