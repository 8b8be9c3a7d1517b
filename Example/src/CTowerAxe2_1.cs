using NordaVo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Example
{
    /// <summary>
    /// Second-tier axe tower with a shorter range than the lance towers, 135 against 145.
    /// </summary>
    public class CTowerAxe2_1 : CTower
    {
        public CTowerAxe2_1()
        {
        }

        public CTowerAxe2_1(CCell cell) : base(cell)
        {
        }

        public override void AssignStatistics()   // You can change this to change stuff
        {
			// Settings for its projectile
			projectile = new CProjectileInstance();
			
			firingSound = "AxeSwing";
			projectileDamage = 3;
			// Axe damage type, cast to int like the other towers.
			projectileDamageType = (int)CGame.DamageTypes.Axe;
			projectileMaximumSpeed = 8;
			projectileSlowEffect = 0.15f;
			projectileTexture = CGame.instance.LoadTexture2D("ProjectileAxe2");

			// These variables are the stats for the tower.  Feel free to edit them to whatever
			// For example, you can make the cost of this tower lower/greater than the cost of the base tower
			name = "Fighter";
            blocksEnemies = true;
            cost = 200;
            // A smaller value means more frequent shots.
            firingRate = 15;
            range = 135;
            texture = CGame.instance.LoadTexture2D("TowerAxe2_1");
			// The upgrades lead to the "a" third-tier axe towers.
			upgrade1 = new CTowerAxe3_1a();
			upgrade2 = new CTowerAxe3_2a();
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerAxe2_1(cell);
        }
    }
}
