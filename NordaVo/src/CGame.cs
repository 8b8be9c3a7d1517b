/*
 * Runs the shared loop of a tower-defense round and acts as the global hub that other classes
 * reach through the static instance. A subclass supplies SetupGame to build the waves, cells and
 * towers; Initialize calls it and Run hands control to the IO object. Each Tick updates the
 * towers. During the defending phase it also moves projectiles and enemies and spawns the current
 * wave's enemies one at a time. Once a wave is spent and cleared, it returns to building and
 * advances the wave, and after a win or loss a fresh click restarts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace NordaVo
{
    public abstract class CGame
    {
        /// <summary>
        /// Set by whichever game was constructed last; CCell, CProjectile and CCommander read cell
        /// size, lists and phase through it.
        /// </summary>
        public static CGame instance;
        public CIO io;
        public CMap map;
        public CCommander commander;

        public Texture2D startCellTexture, exitCellTexture;
        /// <summary>
        /// CCell multiplies grid coordinates by this to get draw positions, so with 32 the cell
        /// (2,3) has its top-left corner at (64,96).
        /// </summary>
        public float cellSize = 32;

        public List<CTower> towers = new List<CTower>();
        public List<CTower> buildableTowers = new List<CTower>();
        public List<CProjectile> projectiles = new List<CProjectile>();
        public List<CEnemy> enemies = new List<CEnemy>();
        public List<CCell> startCells = new List<CCell>();
        public List<CCell> exitCells = new List<CCell>();

        public CWave[] waves;
        protected int myCurrentWaveIndex;
        /// <summary>
        /// Position in the current wave's enemy type list of the next enemy to spawn; reaching the
        /// list's count means the whole wave has spawned.
        /// </summary>
        private int myEnemyIndexWithinWave;
        protected int myTicksBeforeNextEnemy;

        public Random random = new Random();

        public enum EGamePhase
        {
            building,
            defending,
            lost,
            won
        }

        /// <summary>
        /// Weapon and armour types, as the ints that CEnemy.Damage compares.
        /// </summary>
        public enum DamageTypes
        {
            None,
            Axe,
            Lance,
            Sword
        }

        private EGamePhase myPhase;

        public CGame(CIO io, CMap map, CCommander commander)
        {
            this.io = io;
            this.map = map;
            this.commander = commander;
            instance = this;
        }

        public Texture2D LoadTexture2D(string assetName)
        {
            return io.Content.Load<Texture2D>("Textures\\" + assetName);
        }

        public SoundEffect LoadSoundEffect(string assetName)
        {
            return io.Content.Load<SoundEffect>("SoundEffects\\" + assetName);
        }

        public abstract void SetupGame();

        public void Initialize()
        {
            SetupGame();
        }

        private MouseState mouseStateCurrent;
        private MouseState mouseStatePrevious;

        /// <summary>
        /// Each tick of defending the last wave counts toward this, so score rises by one every 40
        /// ticks survived.
        /// </summary>
        private int tickAmountForScore = 40;
        private int scoreTimer;
        public virtual void Tick()
        {
            // Keeping the previous state lets the restart check react only on the tick the left
            // button goes down, not while it is held.
            mouseStatePrevious = mouseStateCurrent;
            mouseStateCurrent = Mouse.GetState();

            // Iterating backwards keeps the loop correct when an item removes itself from its list
            // during its Tick, as CProjectile.Dispose does.
            for (int i = towers.Count - 1; i >= 0; i--)
                towers[i].Tick();

            if (GamePhase == EGamePhase.defending)
            {
                if (CurrentWaveIndex == waves.Length - 1)
                {
                    scoreTimer++;
                    if (scoreTimer == tickAmountForScore)
                    {
                        scoreTimer = 0;
                        commander.score++;
                    }
                }

                for (int i = projectiles.Count - 1; i >= 0; i--)
                    projectiles[i].Tick();

                for (int i = enemies.Count - 1; i >= 0; i--)
                    enemies[i].Tick();

                if (myTicksBeforeNextEnemy > 0)
                    myTicksBeforeNextEnemy--;

                // The wave ends only when every entry has spawned and no enemy is still alive;
                // otherwise the spawn countdown continues.
                if (myEnemyIndexWithinWave >= waves[myCurrentWaveIndex].enemies.Count)
                {
                    if (enemies.Count == 0)
                    {
                        instance.io.sound_phaseChange = instance.io.soundbank.GetCue("PhaseChange");
                        instance.io.sound_phaseChange.Play();

                        enemies.Clear();
                        projectiles.Clear();

                        GamePhase = EGamePhase.building;
                        // If no wave is left, NextWave sets the phase to won, overriding the
                        // building phase just set.
                        NextWave();

                        for (int i = towers.Count - 1; i >= 0; i--)
                        {
                            towers[i].verticalOffset = 0;
                            towers[i].currentFrame = -1;
                        }

                    }
                }
                else if (myTicksBeforeNextEnemy == 0)
                {
                    CCell startCell = startCells[random.Next(0, startCells.Count)];
                    object[] constructionArguments = new object[1];
                    constructionArguments[0] = startCell;
                    // Calls the constructor at index 1 of the enemy type's constructor list with
                    // the start cell as its only argument; the result is discarded, so the enemy
                    // only enters play if that constructor registers itself.
                    waves[myCurrentWaveIndex].enemies[myEnemyIndexWithinWave].GetConstructors()[1].Invoke(constructionArguments);
                    // With 30 here, the counter drops to 0 on the 30th following tick and the next
                    // enemy spawns then; with 0, one spawns every tick.
                    myTicksBeforeNextEnemy = waves[myCurrentWaveIndex].ticksBetweenEnemySpawns;
                    myEnemyIndexWithinWave++;
                }
            }
            if (GamePhase == EGamePhase.won || GamePhase == EGamePhase.lost)
            {
                if (mouseStateCurrent.LeftButton == ButtonState.Pressed && mouseStatePrevious.LeftButton != ButtonState.Pressed)
                {
                    // SetupGame runs before the wave and spawn indices are reset to zero.
                    this.SetupGame();
                    this.myCurrentWaveIndex = 0;
                    this.myEnemyIndexWithinWave = 0;
                }
            }

        }
        public void Run()
        {
            io.Run();
        }

        public int CurrentWaveIndex
        {
            get { return myCurrentWaveIndex; }
        }

        /// <summary>
        /// Returns false at the first start/exit pair for which AStar finds an empty path, and true
        /// when there are no start or exit cells.
        /// </summary>
        public bool AllStartsCanReachExits()
        {
            for (int i = 0; i < startCells.Count; i++)
                for (int j = 0; j < exitCells.Count; j++)
                    if (map.AStar(startCells[i], exitCells[j], 100).Count == 0)
                        return false;
            return true;
        }

        public virtual bool CellBuildable(CCell cell)
        {
            return true;
        }

        public EGamePhase GamePhase
        {
            get { return myPhase; }
            set
            {
                myPhase = value;
                switch (myPhase)
                {
                    // Entering defending discards any projectiles left over.
                    case EGamePhase.defending:
                        projectiles.Clear();
                        break;
                }
            }
        }

        public void NextWave()
        {
            myCurrentWaveIndex++;
            // With three waves, leaving index 2 makes it 3, which is out of range, so it steps
            // back to 2 and the game is won; the spawn index is not reset in that case.
            if (myCurrentWaveIndex >= waves.Length)
            {
                myCurrentWaveIndex--;
                GamePhase = EGamePhase.won;
            }
            else
                myEnemyIndexWithinWave = 0;
        }

        public virtual CEnemy FindClosestEnemy(Vector2 fromPosition)
        {
            float closestDistance = float.MaxValue;
            float currentDistance;
            CEnemy closestEnemy = null;
            for (int i = 0; i < CGame.instance.enemies.Count; i++)
            {
                // Squared distance gives the same ordering as true distance without a square root;
                // the earliest enemy wins ties, and null is returned when there are none.
                currentDistance = Vector2.DistanceSquared(fromPosition, CGame.instance.enemies[i].position);
                if (currentDistance < closestDistance)
                {
                    closestEnemy = CGame.instance.enemies[i];
                    closestDistance = currentDistance;
                }
            }
            return closestEnemy;
        }
    }
}
