using System;
using System.Collections.Generic;

namespace NordaVo
{
    public class CWave
    {
        public int ticksBetweenEnemySpawns;
        /// <summary>
        /// Entries are enemy types, spawned in list order, one per spawn interval.
        /// </summary>
        internal List<Type> enemies = new List<Type>();
        public string description = "";

        public CWave(int ticksBetweenEnemySpawns)
        {
            this.ticksBetweenEnemySpawns = ticksBetweenEnemySpawns;
        }

        /// <summary>
        /// adds a specified number of an enemy type to this wave
        /// </summary>
        public void AddEnemies<T>(int count)
        {
            // Repeated calls append, so enemies spawn in the order the calls were made.
            for (int i = 0; i < count; i++)
                enemies.Add(typeof(T));
        }
    }
}
