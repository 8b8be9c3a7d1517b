using NordaVo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Example
{
    /// <summary>
    /// Second-tier lance tower that upgrades into the CTowerLance3_1b and CTowerLance3_2b variants.
    /// </summary>
    public class CTowerLance2_2 : CTower
    {
        public CTowerLance2_2()
        {
        }

        public CTowerLance2_2(CCell cell) : base(cell)
        {
        }

        public override void AssignStatistics()   // You can change this to change stuff
        {
			// Settings for its projectile
			projectile = new CProjectileInstance();
			
			firingSound = "LanceSwing";
			projectileDamage = 2;
			// The damage type is stored as the int value of the CGame.DamageTypes member, so it
			// lines up with the int armorType that enemies set.
			projectileDamageType = (int)CGame.DamageTypes.Lance;
			projectileMaximumSpeed = 8;
			// Slows less than the Knight's 0.4 but fires faster, at a firingRate of 13 against 20,
			// and costs 300 against 200.
			projectileSlowEffect = 0.15f;
			projectileTexture = CGame.instance.LoadTexture2D("ProjectileLance2");


			// These variables are the stats for the tower.  Feel free to edit them to whatever
			// For example, you can make the cost of this tower lower/greater than the cost of the base tower
            name = "Cavalier";
            blocksEnemies = true;
            cost = 300;
            firingRate = 13;
            range = 145;
            texture = CGame.instance.LoadTexture2D("TowerLance2_2");
			upgrade1 = new CTowerLance3_1b();
			upgrade2 = new CTowerLance3_2b();
        }

        /// <summary>
        /// Builds a new instance on the given cell, so each placed tower gets its own stats object.
        /// </summary>
        public override CTower Create(CCell cell)
        {
            return new CTowerLance2_2(cell);
        }
    }
}
