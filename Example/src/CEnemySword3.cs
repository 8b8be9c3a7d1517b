/*
 * Defines an enemy whose AssignStatistics override sets its health, movement, rewards and texture,
 * with armor typed as sword damage.
 */
using NordaVo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Example
{
	class CEnemySword3 : CEnemy
	{
		public CEnemySword3()
        {
        }

		public CEnemySword3(CCell cell) : base(cell)
        {
        }

		public override void AssignStatistics()
		{
			// General (effects this enemy's physical traits)
			maximumHP = 22;
			// Set after maximumHP so the enemy starts at full health, 22.
			hp = maximumHP;
			armorType = (int)CGame.DamageTypes.Sword;
			acceleration = 0.3f;
			maximumSpeed = 2.7f;
			scoreReward = 1;
			moneyReward = 15;
			texture = CGame.instance.LoadTexture2D("EnemySword3");
		}
	}
}
