using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NordaVo
{
    public class CCell
    {
        private int myX;
        private int myY;
        private CTower myTower;
        public Texture2D texture;

        public CCell(int x, int y)
        {
            this.myX = x;
            this.myY = y;
        }

        public int X
        {
            get { return myX; }
        }

        public int Y
        {
            get { return myY; }
        }

        /// <summary>
        /// Only the tower side should call this, so the cell and tower stay linked to each other.
        /// </summary>
        internal void CTower_SetTower(CTower value)
        {
            myTower = value;
        }

        /// <summary>
        /// returns the tower this cell has at it's location
        /// could equal null
        /// </summary>
        public CTower Tower
        {
            get { return myTower; }
        }

        /// <summary>
        /// top left position is the position of the top left corner of this cell
        /// </summary>
        public Vector2 TopLeftPosition
        {
            // Cell coordinates are scaled by cellSize, so cell 2,3 with size 32 starts at pixel
            // 64,96.
            get { return new Vector2(X * CGame.instance.cellSize, Y * CGame.instance.cellSize); }
        }

        /// <summary>
        /// center position is the position of the center of this cell
        /// </summary>
        public Vector2 CenterPosition
        {
            get
            {
                // Half a cell is added to the corner, so cell 2,3 with size 32 is centered at
                // 80,112.
                return TopLeftPosition
                    + new Vector2(CGame.instance.cellSize * 0.5f, CGame.instance.cellSize * 0.5f);
            }
        }

        public virtual bool Passable
        {
            get
            {
                // Only towers that block enemies make a cell impassable; an empty cell always is
                // passable.
                if (Tower != null && Tower.blocksEnemies)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// returns a rectangle that fits over this cell
        /// </summary>
        public Rectangle Rectangle
        {
            // The float position and size are truncated to whole pixels for drawing.
            get { return new Rectangle((int)(X * CGame.instance.cellSize), (int)(Y * CGame.instance.cellSize), (int)CGame.instance.cellSize, (int)CGame.instance.cellSize); }
        }

        /// <summary>
        /// draws this cell and it's tower, if it has one
        /// </summary>
        public virtual void Render(SpriteBatch begunSpriteBatch)
        {
            if (texture != null)
                begunSpriteBatch.Draw(texture, Rectangle, Color.White);
            // The tower is drawn after the cell texture, so it appears on top.
            if (myTower != null)
                myTower.Render(begunSpriteBatch);
        }
    }
}
