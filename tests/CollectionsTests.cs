/*
 * xUnit tests for the collection types and the type-activated entity base. Each test builds its
 * own instances, except the list pool test, which uses the static CGenericListPool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alneren.Collections;
using Alneren.XNA.Organization;
using Xunit;

namespace Tests
{
    public class CollectionsTests
    {
        [Fact]
        public void DataListKeepsSlotsAndReusesRemovedOnesFirstInFirstOut()
        {
            var list = new CDataList<string>();
            // Add returns the slot it filled; four adds fill slots 0 to 3.
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { "a", "b", "c", "d" }.Select(list.Add));
            // Removing slot 2 and then "a" at slot 0 leaves slots 1 and 3; slot 3 still holds "d",
            // so slots never shift.
            list.RemoveAt(2);
            list.Remove("a");
            Assert.Equal("d", list[3]);
            Assert.Equal(new[] { "b", "d" }, list.Active);
            // Freed slots come back in the order they were freed, 2 and then 0, and only then does
            // a new slot 4 appear.
            Assert.Equal(2, list.Add("e"));
            Assert.Equal(0, list.Add("f"));
            Assert.Equal(4, list.Add("g"));

            var readOnly = new CReadOnlyDataList<string>(list);
            // All five slots are active again, so Count is 5.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, readOnly.ActiveIndices);
            Assert.Equal(5, readOnly.Count);
            Assert.Equal("e", readOnly[2]);
        }

        [Fact]
        public void DataListEnumerationSurvivesRemovalsDuringIt()
        {
            var list = new CDataList<int>();
            for (int i = 0; i < 6; i++) list.Add(i * 10);
            var seen = new List<int>();
            foreach (int index in list.ActiveIndices)
            {
                seen.Add(index);
                // Slot 1 is removed while it is current and slot 4 before it is reached, so 4 is
                // skipped and 5 still follows.
                if (index == 1) { list.RemoveAt(1); list.RemoveAt(4); }
            }
            Assert.Equal(new[] { 0, 1, 2, 3, 5 }, seen);

            list.Clear();
            Assert.Equal(0, list.Count);
        }

        [Fact]
        public void DataListRejectsInactiveSlotsAndAbsentItems()
        {
            var list = new CDataList<string>();
            list.Add("a");
            list.RemoveAt(0);
            Assert.False(list.IsActive(0));
            // An inactive slot and one past the end both throw ArgumentOutOfRangeException, while
            // an absent item throws ArgumentException.
            Assert.Throws<ArgumentOutOfRangeException>(() => list.RemoveAt(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => list.RemoveAt(7));
            list.Add("b");
            Assert.Throws<ArgumentException>(() => list.Remove("z"));
        }

        class Animal { }
        class Dog : Animal { }
        class Puppy : Dog { }
        class Cat : Animal { }

        [Fact]
        public void ClassDatabaseFilesItemsByExactRuntimeType()
        {
            var database = new CClassDatabase<Animal>();
            Animal dog = new Dog(), puppy = new Puppy(), cat = new Cat(), cat2 = new Cat(), cat3 = new Cat();
            foreach (var animal in new[] { dog, puppy, cat, cat2, cat3 }) database.Add(animal);

            // Items are filed by exact runtime type: Count<Dog> sees only the Dog, while
            // CountAssignableFrom<Dog> also counts the Puppy.
            Assert.Equal(5, database.Count());
            Assert.Equal(1, database.Count<Dog>());
            Assert.Equal(3, database.Count(typeof(Cat)));
            Assert.Equal(2, database.CountAssignableFrom<Dog>());
            Assert.Equal(new[] { dog, puppy }.ToHashSet(), database.ActiveAssignableFrom<Dog>().Cast<Animal>().ToHashSet());
            Assert.Equal(new[] { dog, puppy }.ToHashSet(), database.ActiveAssignableFrom(typeof(Dog)).ToHashSet());
            Assert.Same(puppy, database.FirstActiveAssignableFrom<Puppy>());
            Assert.Equal(new[] { cat, cat2, cat3 }, database.Active<Cat>());
            Assert.Equal(new[] { cat, cat2, cat3 }, database.Active(typeof(Cat)));
            Assert.Equal(5, database.Active().Count());

            // After cat is gone, IndexOf reports Cat for cat3; removing it, then Dog slot 0 and
            // Puppy slot 0, leaves only cat2.
            database.Remove(cat);
            database.IndexOf(cat3, out Type type, out int index);
            Assert.Equal(typeof(Cat), type);
            database.RemoveAt(type, index);
            database.RemoveAt<Dog>(0);
            database.RemoveAt(typeof(Puppy), 0);
            Assert.Equal(new[] { cat2 }, database.Active());
            Assert.Null(database.FirstActiveAssignableFrom<Dog>());
            database.Clear();
            Assert.Equal(0, database.Count());
        }

        class Pooled { }

        [Fact]
        public void ListPoolsReuseDeactivatedInstances()
        {
            var pool = new CListPool<Pooled>(1);
            Pooled first = pool.Activate(), second = pool.Activate();
            // A second Deactivate of the same instance throws, and the next Activate hands back
            // the instance deactivated before.
            Assert.True(pool.Deactivate(first));
            Assert.Throws<ArgumentException>(() => pool.Deactivate(first));
            Assert.Same(first, pool.Activate());
            pool.DeactivateAll();
            Assert.Equal(0, pool.Count);
            // After DeactivateAll the pool still holds second and returns it, while Clear discards
            // pooled instances so a new one is made.
            Assert.Same(second, pool.Activate());
            pool.Deactivate(0);
            pool.Clear();
            Assert.NotSame(first, pool.Activate());

            List<Pooled> list = CGenericListPool.Activate<Pooled>();
            list.Add(first);
            // A deactivated list is handed out again, emptied.
            CGenericListPool.Deactivate(list);
            List<Pooled> again = CGenericListPool.Activate<Pooled>();
            Assert.Same(list, again);
            Assert.Empty(again);
        }

        [Fact]
        public void ReadOnlyQueueWorksOverTheWrappedQueue()
        {
            var queue = new Queue<int>(new[] { 1, 2, 3 });
            var readOnly = new CReadOnlyQueue<int>(queue);
            Assert.Equal(new[] { 1, 2, 3 }, readOnly.PeekEach);
            // The view works over the live queue: it dequeues 1, and the 4 enqueued afterwards
            // shows in it.
            Assert.Equal(1, readOnly.Dequeue());
            queue.Enqueue(4);
            Assert.Equal(3, readOnly.Count);
            Assert.True(readOnly.Contains(4));
            Assert.False(readOnly.Contains(1));
        }

        class Entity : CBaseEntity
        {
            /// <summary>
            /// Make casts the result of Create, inherited from CBaseEntity, to this subclass.
            /// </summary>
            public static Entity Make() { return (Entity)Create(); }
        }

        [Fact]
        public void EntitiesAreCreatedByTypeThroughThePool()
        {
            // Both paths are checked to build an Entity, by its Type and through Create.
            Assert.IsType<Entity>(CSuperAutoPool.ActivateByType(typeof(Entity), new object[0]));
            Assert.IsType<Entity>(Entity.Make());
        }
    }
}
