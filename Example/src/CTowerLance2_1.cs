using NordaVo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Example
{
    /// <summary>
    /// Second-tier lance tower that branches to the "a" third-tier lance towers.
    /// </summary>
    public class CTowerLance2_1 : CTower
    {
        public CTowerLance2_1()
        {
        }

        public CTowerLance2_1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// The projectile instance must be created before its fields are set here.
        /// </summary>
        public override void AssignStatistics()   // You can change this to change stuff
        {
			// Settings for its projectile
			projectile = new CProjectileInstance();
			
			firingSound = "LanceSwing";
			projectileDamage = 3;
			projectileDamageType = (int)CGame.DamageTypes.Lance;
			projectileMaximumSpeed = 8;
			// A higher slow effect than the Cavalier's 0.15, at the price of a slower firing rate,
			// 20 against 13.
			projectileSlowEffect = 0.4f;
			projectileTexture = CGame.instance.LoadTexture2D("ProjectileLance2");


			// These variables are the stats for the tower.  Feel free to edit them to whatever
			// For example, you can make the cost of this tower lower/greater than the cost of the base tower
            name = "Knight";
            blocksEnemies = true;
            cost = 200;
            firingRate = 20;
            range = 145;
            texture = CGame.instance.LoadTexture2D("TowerLance2_1");
			// The upgrades are fresh unplaced instances built with the parameterless constructor,
			// and they serve as templates.
			upgrade1 = new CTowerLance3_1a();
			upgrade2 = new CTowerLance3_2a();
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerLance2_1(cell);
        }
    }
}
