using NordaVo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Example
{
    /// <summary>
    /// A blocking tile that never fires.
    /// </summary>
    public class CTowerWall : CTower
    {
        public CTowerWall()
        {
        }

        public CTowerWall(CCell cell) : base(cell)
        {
        }

        public override void AssignStatistics()   // You can change this to change stuff
        {
			// These variables are the stats for the tower.  Feel free to edit them to whatever
			// For example, you can make the cost of this tower lower/greater than the cost of the base tower
			blocksEnemies = true;
            cost = 10;
			// A firing rate and range of zero, with a null projectile, make this a pure obstacle.
			firingRate = 0;
			range = 0;
			texture = CGame.instance.LoadTexture2D("TowerWall");
			buildableTexture = CGame.instance.LoadTexture2D("BuildWall");
			name = "Wall";
			projectile = null;

			// Built from name and cost, so it has to come after both are set, for example
			// "Wall\nCost: $10".
			description = name + "\nCost: $" + cost;
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerWall(cell);
        }
    }
}
