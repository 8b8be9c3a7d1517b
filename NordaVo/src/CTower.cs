using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NordaVo
{
    // Towers.
    public abstract class CTower : CInstancedAndDescription // CTower has functions to be in CInstancedAndDescription, so you can choose either to get a description or an instance.
    {
        // Cell that tower is built on. This establishes a link between both. Null when it's description mode.
        private CCell myCell;

        // Enemy that's being shot at. Will automatically search new targets if it's a bit far away.
        private CEnemy myTarget;

        // The texture for selling and other fancy graphics.

        public Texture2D texture;

        // A cheap black cube to think where towers are going to be placed.
        public Texture2D buildableTexture;

        // Ticks between each shot. Lower firing rate = faster shooting.
        public int firingRate = 60; // Set this number to something between 10 and 90.

        // Range of the shot, in pixels.
        public float range = 32f;

        // Defines whether or not the tower blocks path for enemies. The code gets much simpler if you don't have to think about whether or not an enemy can walk on a certain spot.
        public bool blocksEnemies = true;

        // Time until next shot fires.
        public int ticksLeftBeforeShot;

        public string description = "";

        public string firingSound;

        // How much the tower costs.
        public int cost;

        // Projectile description and its statistics.
        public CProjectile projectile;
        public float projectileDamage;
        public float projectileSlowEffect;
        public int projectileDamageType;
        public float projectileMaximumSpeed;

        public Texture2D projectileTexture;

        public int frameCount;
        public int currentFrame;
        public int framesPerSec;
        public int framesPerRow;
        public int frameWidth;
        int frameHeight;
        public int verticalOffset;

        // Upgrade towers.
        public CTower upgrade1;
        public CTower upgrade2;

        public string name;

        // Used to instantiate an instanced tower.
        public abstract CTower Create(CCell cell);
        public abstract void AssignStatistics(); // Get firing rate etc.

        // Description constructor. Will not work any thing else than the name of the tower and it's statistics.
        public CTower()
            : base(EMode.description)
        {
        }

        // Instance constructor. Will make the tower actually do something.
        public CTower(CCell cell)
            : base(EMode.instance)
        {
            // Setting the cell also registers this tower on the cell, and the list add makes it
            // tick and render as a live instance.
            Cell = cell;
            CGame.instance.towers.Add(this);
        }

        internal override void Initialize()
        {
            AssignStatistics();

            // The sheet is split into 10 columns and 2 rows. Row 0 holds the idle frames and row
            // 1, selected by verticalOffset, the firing frames.
            LoadSprite(texture.Width / 10, texture.Height / 2, 0, 0); // load sprite frames
        }

        /*
         * Functions
         */

        public CCell Cell
        {
            get
            {
                return myCell;
            }
            set
            {
                // The old cell is unlinked first so no cell keeps pointing at a tower that has
                // moved or been removed.
                if (myCell != null)
                {
                    myCell.CTower_SetTower(null);
                    myCell = null;
                }

                myCell = value;

                if (myCell != null)
                {
                    myCell.CTower_SetTower(this);
                }
            }
        }

        public CEnemy Target
        {
            get
            {
                // Reading the target drops it if it died or left range, so every read can return
                // null.
                CheckTarget();
                return myTarget;
            }
            set
            {
                myTarget = value;
                CheckTarget();
            }
        }

        public void CheckTarget()
        {
            if (myTarget == null)
                return;

            if (!myTarget.Alive)
            {
                myTarget = null;
                return;
            }

            if (!InRange(myTarget.position))
            {
                myTarget = null;
                return;
            }
        }

        public virtual void Tick()
        {
            if (Target == null)
            {
                Target = FindClosestEnemy();

                if (CGame.instance.GamePhase == CGame.EGamePhase.defending)
                {
                    // With no target during defence, the tower falls back to the shared idle
                    // animation.
                    currentFrame = -1;
                    verticalOffset = 0;
                }
            }

            if (Target != null)
            {
                if (ticksLeftBeforeShot > 0)
                    ticksLeftBeforeShot--;

                // The shot fires on the tick the counter reaches zero, then reloads to firingRate.
                // So a rate of 60 gives one shot every 60 ticks while a target stays in range.
                if (ticksLeftBeforeShot <= 0 && projectile != null)
                {
                    FireProjectile(projectile, Target, projectileDamage, projectileDamageType, projectileMaximumSpeed, projectileSlowEffect, projectileTexture);
                    if (CGame.instance.GamePhase == CGame.EGamePhase.defending)
                    {
                        currentFrame = 5;
                        verticalOffset = 1;
                    }
                    
                    ticksLeftBeforeShot = firingRate;
                }
            }

            // Removes tower animation if the tower's firerate gets too fast.
            if (firingRate / 3 >= ticksLeftBeforeShot && CGame.instance.GamePhase == CGame.EGamePhase.defending)
            {
                currentFrame = -1;
                verticalOffset = 0;
            }
        }

        public virtual void FireProjectile(CProjectile projectileDescription, CEnemy enemy, float Damage, int DamageType, float MaximumSpeed, float SlowEffect, Texture2D Texture)
        {
            // Projectiles are spawned, and sounds played, only in the defending phase; in other
            // phases this call does nothing.
            if (projectile != null && CGame.instance.GamePhase == CGame.EGamePhase.defending)
            {
                projectile.Create(Cell.CenterPosition, Target, Damage, DamageType, MaximumSpeed, SlowEffect, Texture);
                if (firingSound != null)
                {
                    CGame.instance.io.sound_attack = CGame.instance.io.soundbank.GetCue(firingSound);
                    CGame.instance.io.sound_attack.Play();                
                }
            }
        }

        public bool InRange(float x, float y)
        {
            return InRange(new Vector2(x, y));
        }

        public bool InRange(Vector2 position)
        {
            // Squared distances avoid a square root; range is squared to match.
            return Vector2.DistanceSquared(Cell.CenterPosition, position) <= range * range;
        }

        public CEnemy FindClosestEnemy()
        {
            float smallestDistance = float.MaxValue;
            float curDistance;
            CEnemy closest = null;
            for (int i = 0; i < CGame.instance.enemies.Count; i++)
            {
                curDistance = Vector2.DistanceSquared(Cell.CenterPosition, CGame.instance.enemies[i].position);
                // Only enemies within range are considered, and the nearest wins; ties keep the
                // earlier one in the list.
                if (curDistance <= range * range && curDistance < smallestDistance)
                {
                    closest = CGame.instance.enemies[i];
                    smallestDistance = curDistance;
                }
            }
            return closest;
        }

        // Render the tower.
        public virtual void Render(SpriteBatch begunSpriteBatch)
        {
            // With verticalOffset 0 the tower draws the global frame so all idle towers animate in
            // step; otherwise it draws its own currentFrame.
            if (verticalOffset == 0)
            {
                begunSpriteBatch.Draw(texture, Cell.TopLeftPosition - new Vector2(frameWidth * .5f - 32, frameHeight * .5f - 28), GetFrameRectangle(CGame.instance.io.globalCurrentFrame), Color.White, 0, new Vector2(frameWidth / 2, frameHeight / 2), 1.5f, SpriteEffects.None, 0.6f);
            }
            else
            {
                begunSpriteBatch.Draw(texture, Cell.TopLeftPosition - new Vector2(frameWidth * .5f - 32, frameHeight * .5f - 28), GetFrameRectangle(currentFrame), Color.White, 0, new Vector2(frameWidth / 2, frameHeight / 2), 1.5f, SpriteEffects.None, 0.6f);

            }
            if (projectile == null)
            {
                begunSpriteBatch.Draw(texture, Cell.TopLeftPosition, Color.White);
            }
        }

        public void Dispose() // Also removes the tower from all links.
        {
            Cell = null;
            CGame.instance.towers.Remove(this);
        }
        public void LoadSprite(int _frameWidth, int _frameHeight, int _horizontalSpace, int _verticalSpace) // pass it the width and height of an animation frame,
        {
            // and how much space should be between each frame. If there's no space, set it to 0.
            frameWidth = _frameWidth;
            // frameHeight is kept private and set only here, so drawing before Initialize uses a
            // zero height.
            frameHeight = _frameHeight + _verticalSpace;
            framesPerRow = texture.Width / (frameWidth + _horizontalSpace);
            currentFrame = -1;
        }
        private Rectangle GetFrameRectangle(int _frameNumber)
        {
            // Frames run left to right and wrap every framesPerRow columns; verticalOffset moves
            // down by whole frame rows. With 10 per row, frame 5 in offset 1 sits at column 5, row
            // 1.
            return new Rectangle((_frameNumber % framesPerRow) * frameWidth, (_frameNumber / framesPerRow) * frameHeight + (verticalOffset * frameHeight), frameWidth, frameHeight);
        }
    }
}
