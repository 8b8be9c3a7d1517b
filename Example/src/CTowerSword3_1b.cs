using NordaVo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Example
{
	/// <summary>
	/// Third-tier sword tower that sets no upgrades.
	/// </summary>
	public class CTowerSword3_1b : CTower
	{
		public CTowerSword3_1b()
        {
        }

		public CTowerSword3_1b(CCell cell) : base(cell)
        {
        }

		/// <summary>
		/// Leaves upgrade1 and upgrade2 unassigned, so this is the end of its upgrade path.
		/// </summary>
		public override void AssignStatistics()   // You can change this to change stuff
        {
			// Settings for its projectile
			projectile = new CProjectileInstance();
			
			firingSound = "SwordSwing";
			projectileDamage = 5;
			projectileDamageType = (int)CGame.DamageTypes.Sword;
			// Speed 9 is faster than the 8 used by the second-tier towers.
			projectileMaximumSpeed = 9;
			projectileSlowEffect = 0.4f;
			projectileTexture = CGame.instance.LoadTexture2D("ProjectileSword3");

			// These variables are the stats for the tower.  Feel free to edit them to whatever
			// For example, you can make the cost of this tower lower/greater than the cost of the base tower
			name = "Assassin";
            blocksEnemies = true;
            cost = 500;
            // A value of 9 fires more often than the Knight's 20 or the Fighter's 15.
            firingRate = 9;		// !!!NOTICE!!!   The smaller you make this variable, the faster it will be firing.  The higher it is, the slower it will be firing.
            range = 130;
            texture = CGame.instance.LoadTexture2D("TowerSword3_1b");
        }

        public override CTower Create(CCell cell)
        {
			return new CTowerSword3_1b(cell);
        }
    }
}
