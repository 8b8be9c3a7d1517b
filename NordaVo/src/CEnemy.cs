using System.Collections.Generic;

using Alneren;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace NordaVo
{
    //our first abstract class! yippee! we are inheriting from CInstancedAndDescription
    public abstract class CEnemy :
        CInstancedAndDescription
    {
        //Sound that enemy makes when taking damage.
        public Cue receiveDamageSound = null;
        /*Alright, this is confusing! armorType stands for the enemy's armor type
         * 0 = none; 1 = axe; 2 = lance; 3 = sword. The numbers determine the 
         * filter for damage. If the armorType is
         * axe, lance, or sword then taking the correct damage type is normal
         * and ineffectual (or blocked) damage is 1.75 times less. So to take damage
         * from the other two types would be doubled. You can see this in the
         * Damage(float, typeOfDamage) method*/
        public int armorType;
        /*HP stands for hitpoints. This is how much health the enemy has currently. (current hitpoints, obviously.)*/
        public float hp;
        /*This is its current speed. Each tick checks to see if it needs to add
         * acceleration and contintues until it has reached maximumSpeed*/
        public float currentSpeed;
        /*The position of the enemy.*/
        public Vector2 position;
        /*The texture (sprite) of the enemy.*/
        public Texture2D texture;
        /*The number of frames in the tile sheet.*/
        private int frameCount;
        //Speed of sprite animation
        private float timePerFrame;
        private float totalElapsed;
        //The current frame in the tile sheet that is being rendered.
        private int currentFrame;
        //The amount of frames running every second of the game. This is the framerate of the animation.
        private int framesPerSec;
        //Number of frames that make the total area of the tilesheet.
        private int framesPerRow;
        //Width of all frames in the tilesheet.
        private int frameWidth;
        //Height of all frames in the tilesheet.
        private int frameHeight;

        /// <summary>
        /// Sprite row chosen by facing. With 4 frames in a 4-wide row, the frame itself stays on
        /// row 0, so the drawn row equals this value.
        /// </summary>
        public int verticalOffset;

        //Throw this baby in there and call it when this enemy is defined so
        //it has some sweet statistics.
        public abstract void AssignStatistics();

        public float maximumHP = 1;
        //Acceleration
        public float acceleration = 1;
        //Maximum speed
        public float maximumSpeed = 1;

        //Amount of money that the enemy gives when killed.
        public int moneyReward = 1;

        //Amount of points that the enemy gives when killed.
        public int scoreReward = 1;

        //This stores the path given from the A* algorithm. It's measured
        //in cells so that we can retrieve the cell when we are calculating the path.
        private List<Point> myPath = new List<Point>();

        //=========================================================================
        public CEnemy()
            : base(EMode.description)
        {
        }

        //=========================================================================
        public CEnemy(CCell cell) :
            base(EMode.instance)
        {
            // Starting at a cell center matches the way movement snaps to cell centers.
            // Registering here makes every instance part of the game's enemy list.
            this.position = cell.CenterPosition;
            CGame.instance.enemies.Add(this);
        }

        //=========================================================================
        //to be called after the constructor
        internal override void Initialize()
        {
            this.AssignStatistics();
            // AssignStatistics runs first because LoadSprite reads texture.Width. For a 128x128
            // sheet this gives 4 frames of 32 by 32, 4 per row and one row per direction, at 7
            // frames per second; a quarter of the height is already the whole row stride.
            LoadSprite(4, texture.Width / 4, texture.Height / 4, 0, 0, 7);
        }

        //=========================================================================
        public virtual void Tick()
        {
            //Make sure the path information is current.
            //Create the path if it is not.
            if (this.myPath.Count == 0)
            {
                //Pick a random exit since we don't know if
                //they have attempted to create a tower that
                //just blocked off one of the exits.
                CCell exit = CGame.instance.exitCells[CGame.instance.random.Next(0, CGame.instance.exitCells.Count)];
                //Assign a new one with PathFinding
                this.myPath = CGame.instance.map.AStar(this.Cell, exit, 1000);
            }
            //See if the path has been blocked since we setup the path info.
            for (int j = 0; j < this.myPath.Count; ++j)
            {
                //There are cases where the cell doesn't have a tower,
                //so the second check is important.
                if (CGame.instance.map[this.myPath[j].X, this.myPath[j].Y].Tower != null && CGame.instance.map[this.myPath[j].X, this.myPath[j].Y].Tower.blocksEnemies)
                {
                    //Force it to need a new path to take since it was broken.
                    this.myPath.Clear();
                    //Get out, no reason to look through the rest since we need a new path.
                    break;
                }
            }

            //If we have a specific path to take, then make sure that
            //we don't take a direct path if it is obstructed.
            //Also decide if we are closer or far away to the exit.
            if (this.myPath.Count > 0)
            {
                //The cell we are traveling to.
                CCell targetCell = CGame.instance.map[this.myPath[0].X, this.myPath[0].Y];

                //Find the direction we need to travel
                //Direction is on-grid direction (no angles) (normalized)
                //First this is where we want to head.
                Vector2 direction = targetCell.CenterPosition - this.position;

                //Now see if we are close by checking the length.
                //LengthSquared is a lot faster than Length (due to the sqrt)
                //so we are doing a little more work to make it faster.
                if (direction.LengthSquared() <= this.currentSpeed * this.currentSpeed)
                {
                    //We will reach the target this tick so just
                    //put it there and remove the current path entry
                    this.position = targetCell.CenterPosition;
                    // The path holds the remaining cells in order, and the last entry is the exit.
                    // Removing the head makes the next cell the new target.
                    this.myPath.RemoveAt(0);
                    //Stop moving if we reach the end of the path
                    if (this.myPath.Count == 0)
                    {
                        // The enemy stops when its path runs out. Next tick it plans a new path
                        // and accelerates again from 0.
                        this.currentSpeed = 0;
                    }

                    //Finally see if we are in an exit cell!
                    for(int i = 0; i < CGame.instance.exitCells.Count; ++i)
                    {
                    // Cells are compared as objects. The exit check only runs when the enemy snaps
                    // onto a cell center.
                    if (CGame.instance.exitCells[i] == this.Cell)
                    {
                        //Lose a life
                        Dispose();
                        CGame.instance.io.sound_block = CGame.instance.io.soundbank.GetCue("LoseLife");
                        CGame.instance.io.sound_block.Play();
                        CGame.instance.commander.Lives -= 1;
                        return;
                    }
                    }
                    //All done.
                    return;
                }


                //Speed up as much as you can, but only to the specified max
                this.currentSpeed += this.acceleration;
                // Speed never exceeds maximumSpeed, even when acceleration would overshoot it.
                if (currentSpeed > maximumSpeed)
                {
                    currentSpeed = maximumSpeed;
                }
                //Make it go in the right direction
                this.position += Vector2.Normalize(direction) * currentSpeed;
                // Animation advances with movement speed, not with game time. At speed 2 this adds
                // 0.02 per tick against a timePerFrame of about 0.143, so the frame changes
                // roughly every 8 ticks. A stopped enemy does not animate.
                totalElapsed += this.currentSpeed * .01f;
                if (this.totalElapsed > timePerFrame)
                {
                    currentFrame++;
                    // Wraps the frame back to 0 after frameCount - 1.
                    currentFrame = currentFrame % frameCount;
                    totalElapsed -= timePerFrame;
                }
                // Exact equality only matches the four axis directions. A diagonal or off-center
                // direction keeps the previous facing. Row 0 is moving down (screen Y grows
                // downward), 1 is left, 2 is right and 3 is up.
                if (Vector2.Normalize(direction) == new Vector2(0, 1))
                    verticalOffset = 0;
                if (Vector2.Normalize(direction) == new Vector2(-1, 0))
                    verticalOffset = 1;
                if (Vector2.Normalize(direction) == new Vector2(1, 0))
                    verticalOffset = 2;
                if (Vector2.Normalize(direction) == new Vector2(0, -1))
                    verticalOffset = 3;
            }
        }

        //==============================================================
        public CCell Cell
        {
            get
            {
                // A description-mode object has no meaningful position.
                if (this.Mode == EMode.description)
                    throw new System.Exception("This is a description, not an instance!");
                // The int cast truncates toward zero, so with a cell size of 32, an X of -5 still
                // maps to column 0.
                int column = (int)(this.position.X / CGame.instance.cellSize);
                int row = (int)(this.position.Y / CGame.instance.cellSize);
                // Returns null outside the map.
                if (CGame.instance.map.InBounds(column, row))
                    return CGame.instance.map[column, row];
                else
                    return null;
            }
        }


        //===============================================
        public CCell Exit
        {
            get
            {
                // With no current path, no exit is known.
                if (myPath.Count == 0)
                {
                    return null;
                }

                return CGame.instance.map[myPath[myPath.Count - 1]];
            }
        }


        //==============================================================
        public bool Alive
        {
            get
            {
                // Zero hp counts as dead, and Dispose sets hp to 0, so removed enemies report not
                // alive.
                return this.hp > 0;
            }
        }

        //==============================================================
        public virtual void Slow(float amount)
        {
            // Only current speed is lowered. Tick adds acceleration back each tick up to
            // maximumSpeed, so the slow wears off on its own.
            this.currentSpeed -= amount;
            if (this.currentSpeed < 0)
                this.currentSpeed = 0;
        }

        //=================================================================
        public virtual void Damage(float amount, int typeOfDamage)
        {
            //says if the damage is the same type of the armor, you take normal damage.
            //if the armor is the type just before the damage, the damage is blocked (divided by 1.75).
            //if the type of damage is one before the armor, you take double damage.
            if (armorType == typeOfDamage || armorType == (int)CGame.DamageTypes.None)
            {
                this.hp -= amount;
                //no sound for normal damage.
                receiveDamageSound = null;
            }

            else if (armorType == typeOfDamage - 1 || armorType == (int)CGame.DamageTypes.Sword && typeOfDamage == (int)CGame.DamageTypes.Axe)
            {
                hp -= amount / 1.75f; //blocked damage.
                receiveDamageSound = CGame.instance.io.soundbank.GetCue("Blocked");
            }

            else if (typeOfDamage == armorType - 1 || typeOfDamage == (int)CGame.DamageTypes.Sword && armorType == (int)CGame.DamageTypes.Axe)
            {
                hp -= amount * 2; //bad damage.
                receiveDamageSound = CGame.instance.io.soundbank.GetCue("Hit");
            }

            if (receiveDamageSound != null)
            {
                receiveDamageSound.Play();
            }

            // hp is clamped to 0 before the reward, so Alive reads false afterward.
            if (this.hp <= 0)
            {
                this.hp = 0;
                //reward the player with money/points.
                CGame.instance.commander.money += moneyReward;
                CGame.instance.commander.score += scoreReward;
                //Play awesome enemy death noise!
                CGame.instance.io.sound_enemyDeath = CGame.instance.io.soundbank.GetCue("EnemyDeath");
                CGame.instance.io.sound_enemyDeath.Play();
                Dispose();
            }
        }

        //==========================================================================
        //_numFrames sets the number of whole animation frames.
        //_frameWidth is frame width in pixels, _frameHeight if frame height in pixels.
        //_horizontalSpace is number of horizontal pixels in tile sheet from frame to frame (i.e. no space = 0)
        //_verticalSpace is number of vertical pixels in tile sheet from frame to frame (i.e. no space = 0)
        //_framesPerSec is the animation speed (how fast the animation loops)
        public void LoadSprite(int _numFrames, int _frameWidth, int _frameHeight, int _horizontalSpace, int _verticalSpace, int _framesPerSec)
        {
            frameWidth = _frameWidth;
            // The stored height includes the vertical gap. It is used both as the row stride and
            // as the source height.
            frameHeight = _frameHeight + _verticalSpace;
            // With no horizontal space, this is texture.Width / frameWidth, which is 4 for the
            // call in Initialize.
            framesPerRow = (texture.Width / (frameWidth + _horizontalSpace));
            frameCount = _numFrames;
            framesPerSec = _framesPerSec;
            // 7 frames per second gives about 0.143.
            timePerFrame = 1.0f / framesPerSec;
            currentFrame = 0;
            totalElapsed = 0;
        }

        /// Retrieves a frame's rectangle from (0,0) based on the frame's width and height as well
        /// as the spacing set between the sprites.
        private Rectangle GetFrameRectangle(int _frameNumber)
        {
            //Now we add a vertical offset - for spacing.
            return new Rectangle(
                ((_frameNumber % (framesPerRow))) * (frameWidth),
                ((_frameNumber / (framesPerRow)) * frameHeight) + (verticalOffset * frameHeight),
                frameWidth,
                frameHeight);
        }

        public void Dispose()
        {
            this.hp = 0;
            CGame.instance.enemies.Remove(this);
        }

        /// <summary>
        /// Draws the current frame centered on its own origin at 1.5 scale with a fixed tint and a
        /// layer depth of 0.6.
        /// </summary>
        public virtual void Render(SpriteBatch begunSpriteBatch)
        {
            begunSpriteBatch.Draw(texture,
                                        position - new Vector2(frameWidth * 0.5f - 16.0f, frameHeight * 0.5f - 16.0f),
                                        GetFrameRectangle(currentFrame),
                                        new Microsoft.Xna.Framework.Color(200, 92, 92, 255),
                                        0,
                                        new Vector2(frameWidth * 0.5f, frameHeight * 0.5f),
                                        1.5f, SpriteEffects.None, 0.6f);
        }
    }
}
