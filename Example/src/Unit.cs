/*
 * Defines the concrete content the tower defense setup draws on: the entry point, one shared
 * projectile type, the tower classes and the enemy classes. Each tower and enemy class pairs a
 * parameterless constructor with one taking a CCell, and sets its stats in an AssignStatistics
 * override that fills fields inherited from CTower or CEnemy. Towers also override Create(CCell),
 * so an object built with the parameterless constructor can produce placed towers of its own
 * class; each tower's CProjectileInstance does the same for shots through CProjectile.Create. The
 * three tier-0 towers name two follow-up tower objects in upgrade1 and upgrade2, and some of those
 * name further ones, giving upgrade trees up to three levels deep.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NordaVo;

namespace Example
{
    /// <summary>
    /// Holds only the process entry point.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        ///     The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            // Main ignores args; constructing the game runs the CGame base constructor with a
            // fresh CIO, CMap and CCommander, and Main returns only when Run returns.
            var game = new CTowerDefenseGame();
            game.Run();
        }
    }

    //####################################################################
    //#### PROJECTILES
    //#### The projectile that every tower fires.
    //####################################################################

    public class CProjectileInstance : CProjectile
    {
        /// <summary>
        /// Every tower's AssignStatistics builds one of these with this constructor and keeps it in
        /// projectile, where it is only used to answer Create.
        /// </summary>
        public CProjectileInstance()
        {
        }

        /// <summary>
        /// All seven values go straight to the CProjectile base constructor, so this class adds no
        /// state of its own beyond the factory below.
        /// </summary>
        public CProjectileInstance(Vector2 position, CEnemy target, float Damage, int DamageType, float MaximumSpeed,
            float SlowEffect, Texture2D Texture)
            : base(position, target, Damage, DamageType, MaximumSpeed, SlowEffect, Texture)
        {
        }

        /// <summary>
        /// Returns a new CProjectileInstance on each call, built only from the arguments and not
        /// from the fields of the object it is called on, so one held instance per tower is enough
        /// to produce any number of shots.
        /// </summary>
        public override CProjectile Create(Vector2 position, CEnemy target, float Damage, int DamageType,
            float MaximumSpeed, float SlowEffect, Texture2D Texture)
        {
            return new CProjectileInstance(position, target, Damage, DamageType, MaximumSpeed, SlowEffect, Texture);
        }
    }

    //####################################################################
    //#### TOWERS
    //#### Towers are different in all sorts of ways.  Damages, ranges,
    //#### attack rates, projectiles, etc. etc.  This example shows how
    //#### quickly we can create a nice selection of towers for our game.
    //#### Images can be specified for the texture of the tower, and a
    //#### texture for the projectile it shoots.  Finally, we can set
    //#### whether this Tower blocks enemies on the path for pathfinding.
    //####################################################################

    #region Default Towers

    #endregion

    //####################################################################
    //#### TOWER AXEMAN
    //#### Tower: Axeman
    //#### TIER 0
    //####################################################################

    #region Axeman

    public class CTowerAxe1 : CTower
    {
        /// <summary>
        /// This is the form SetupGame adds to buildableTowers and the form other towers store in
        /// upgrade1 and upgrade2, so it serves as a template rather than a tower standing on a
        /// cell.
        /// </summary>
        public CTowerAxe1()
        {
        }

        /// <summary>
        /// Used by Create below; the CTower base receives the cell the tower is placed on.
        /// </summary>
        public CTowerAxe1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Stats fall into two groups: the projectile fields describe each shot and match the
        /// parameters of CProjectileInstance.Create, and the rest describe the tower itself for
        /// building, placing and upgrading.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "AxeSwing";
            projectileDamage = 0.7f;
            // The enum is cast to int because the projectile constructor and Create take the
            // damage type as an int; enemies set armorType through the same cast, so both sides
            // use the integer codes of the one DamageTypes enum.
            projectileDamageType = (int)CGame.DamageTypes.Axe;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = .1f;
            // Textures load through the static CGame.instance, so AssignStatistics can only run
            // once the game object exists.
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileAxe1");

            name = "Axeman";
            blocksEnemies = true;
            // With the 500 money SetupGame gives the commander, five of these tier-0 towers can be
            // bought at face value before anything is earned.
            cost = 100;
            firingRate = 17;
            range = 130;
            texture = CGame.instance.LoadTexture2D("TowerAxe1");
            // Only the three tier-0 towers set buildableTexture and description, matching the
            // towers SetupGame puts in buildableTowers next to CTowerWall.
            buildableTexture = CGame.instance.LoadTexture2D("BuildAxe1");
            // A new pair of upgrade objects is made on every AssignStatistics call, so no two
            // Axemen share the same upgrade instances.
            upgrade1 = new CTowerAxe2_1();
            upgrade2 = new CTowerAxe2_2();
            // Built after cost is set, giving "Axeman\nCost: $100"; changing cost after this line
            // would leave the text showing the old price.
            description = name + "\nCost: $" + cost;
        }

        /// <summary>
        /// Returns a fresh CTowerAxe1 on the given cell; this method copies nothing from the
        /// template it is called on.
        /// </summary>
        public override CTower Create(CCell cell)
        {
            return new CTowerAxe1(cell);
        }
    }

    #endregion

    //####################################################################
    //#### TOWER FIGHTER
    //#### Advanced Tower: Fighter
    //#### TIER 1
    //####################################################################

    #region Fighter

    //####################################################################
    //#### TOWER PIRATE
    //#### Advanced Tower: Pirate
    //#### TIER 1
    //####################################################################

    public class CTowerAxe2_2 : CTower
    {
        public CTowerAxe2_2()
        {
        }

        public CTowerAxe2_2(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Pirate is reached as upgrade2 of CTowerAxe1 and, unlike tier 0, sets no buildableTexture
        /// or description.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "AxeSwing";
            // 3 per shot is about 4.3 times the Axeman's 0.7.
            projectileDamage = 3f;
            projectileDamageType = (int)CGame.DamageTypes.Axe;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = .15f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileAxe2");

            name = "Pirate";
            blocksEnemies = true;
            cost = 300;
            firingRate = 14;
            range = 135;
            texture = CGame.instance.LoadTexture2D("TowerAxe2_2");
            // Both upgrades point into the tier-2 axe classes ending in b.
            upgrade1 = new CTowerAxe3_1b();
            upgrade2 = new CTowerAxe3_2b();
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerAxe2_2(cell);
        }
    }

    #endregion

    //####################################################################
    //#### AXE TOWERS
    //#### Advanced Towers: Warrior, Berserker, Axe Lord, Gladiator
    //#### TIER 2
    //####################################################################

    #region Axe Tier 2

    public class CTowerAxe3_1a : CTower
    {
        public CTowerAxe3_1a()
        {
        }

        public CTowerAxe3_1a(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Tier-2 towers set no upgrade1 or upgrade2, so the axe tree ends at this level.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "AxeSwing";
            projectileDamage = 10;
            projectileDamageType = (int)CGame.DamageTypes.Axe;
            projectileMaximumSpeed = 9;
            projectileSlowEffect = 0.2f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileAxe3");

            name = "Warrior";
            blocksEnemies = true;
            cost = 500;
            firingRate = 13;
            range = 140;
            texture = CGame.instance.LoadTexture2D("TowerAxe3_1a");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerAxe3_1a(cell);
        }
    }

    public class CTowerAxe3_1b : CTower
    {
        public CTowerAxe3_1b()
        {
        }

        public CTowerAxe3_1b(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Berserker matches Warrior in every value except name, texture and a firingRate of 12
        /// instead of 13.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "AxeSwing";
            projectileDamage = 10;
            projectileDamageType = (int)CGame.DamageTypes.Axe;
            projectileMaximumSpeed = 9;
            projectileSlowEffect = 0.2f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileAxe3");

            name = "Berserker";
            blocksEnemies = true;
            cost = 500;
            firingRate = 12;
            range = 140;
            texture = CGame.instance.LoadTexture2D("TowerAxe3_1b");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerAxe3_1b(cell);
        }
    }

    public class CTowerAxe3_2a : CTower
    {
        public CTowerAxe3_2a()
        {
        }

        public CTowerAxe3_2a(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Axe Lord raises damage to 13 and slow to 0.25 at a cost of 600, against 10 and 0.2 for
        /// the 500-cost tier-2 axes.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "AxeSwing";
            projectileDamage = 13;
            projectileDamageType = (int)CGame.DamageTypes.Axe;
            projectileMaximumSpeed = 9;
            projectileSlowEffect = 0.25f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileAxe3");

            name = "Axe Lord";
            blocksEnemies = true;
            cost = 600;
            firingRate = 10;
            range = 140;
            texture = CGame.instance.LoadTexture2D("TowerAxe3_2a");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerAxe3_2a(cell);
        }
    }

    public class CTowerAxe3_2b : CTower
    {
        public CTowerAxe3_2b()
        {
        }

        public CTowerAxe3_2b(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Gladiator has the highest axe damage at 15 but a projectile speed of 8 instead of 9; at
        /// face value it needs 67 hits to take the 1000 hp of CEnemyNoWeapon4, since 66 hits leave
        /// 10.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "AxeSwing";
            projectileDamage = 15;
            projectileDamageType = (int)CGame.DamageTypes.Axe;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = 0.3f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileAxe3");

            name = "Gladiator";
            blocksEnemies = true;
            cost = 600;
            firingRate = 13;
            range = 140;
            texture = CGame.instance.LoadTexture2D("TowerAxe3_2b");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerAxe3_2b(cell);
        }
    }

    #endregion

    //####################################################################
    //#### TOWER SWORDSMAN
    //#### Tower: Swordsman
    //#### TIER 0
    //####################################################################

    #region Swordsman

    public class CTowerSword1 : CTower
    {
        public CTowerSword1()
        {
        }

        public CTowerSword1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Same layout as the Axeman, with the shortest tier-0 range (120 against 130 for Axeman
        /// and 140 for Lancer) and a firingRate of 12 against 17 and 15.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "SwordSwing";
            projectileDamage = .7f;
            projectileDamageType = (int)CGame.DamageTypes.Sword;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = .1f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileSword1");

            name = "Swordsman";
            blocksEnemies = true;
            cost = 100;
            firingRate = 12;
            range = 120;
            texture = CGame.instance.LoadTexture2D("TowerSword1");
            buildableTexture = CGame.instance.LoadTexture2D("BuildSword1");
            // Myrmidon and Thief are the two branches of the sword tree.
            upgrade1 = new CTowerSword2_1();
            upgrade2 = new CTowerSword2_2();
            description = name + "\nCost: $" + cost;
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerSword1(cell);
        }
    }

    #endregion

    //####################################################################
    //#### SWORD TOWERS
    //#### Advanced Towers: Myrmidon, Thief
    //#### TIER 1
    //####################################################################

    #region Sword Tier 1

    public class CTowerSword2_1 : CTower
    {
        public CTowerSword2_1()
        {
        }

        public CTowerSword2_1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Myrmidon is the cheaper sword branch at 200 and leads to CTowerSword3_1a and
        /// CTowerSword3_2a.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "SwordSwing";
            projectileDamage = 2;
            projectileDamageType = (int)CGame.DamageTypes.Sword;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = .12f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileSword2");

            name = "Myrmidon";
            blocksEnemies = true;
            cost = 200;
            firingRate = 11;
            range = 125;
            texture = CGame.instance.LoadTexture2D("TowerSword2_1");
            upgrade1 = new CTowerSword3_1a();
            upgrade2 = new CTowerSword3_2a();
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerSword2_1(cell);
        }
    }

    public class CTowerSword2_2 : CTower
    {
        public CTowerSword2_2()
        {
        }

        public CTowerSword2_2(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Thief trades damage for effect: 1 per shot against Myrmidon's 2, but a slow of 0.3 and a
        /// projectile speed of 9, for 300.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "SwordSwing";
            projectileDamage = 1;
            projectileDamageType = (int)CGame.DamageTypes.Sword;
            projectileMaximumSpeed = 9;
            projectileSlowEffect = .3f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileSword2");

            name = "Thief";
            blocksEnemies = true;
            cost = 300;
            firingRate = 9;
            range = 125;
            texture = CGame.instance.LoadTexture2D("TowerSword2_2");
            // The Thief branch leads to the tier-2 sword classes ending in b.
            upgrade1 = new CTowerSword3_1b();
            upgrade2 = new CTowerSword3_2b();
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerSword2_2(cell);
        }
    }

    #endregion

    //####################################################################
    //#### SWORD TOWERS
    //#### Advanced Towers: Swordmaster, Dualer, Blade Lord
    //#### TIER 2
    //####################################################################

    #region Sword Tier 2

    public class CTowerSword3_1a : CTower
    {
        public CTowerSword3_1a()
        {
        }

        public CTowerSword3_1a(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Swordmaster has the lowest firingRate value in the sword tree at 8, shared with Blade
        /// Lord, and the shortest tier-2 range at 130.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "SwordSwing";
            projectileDamage = 6;
            projectileDamageType = (int)CGame.DamageTypes.Sword;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = 0.2f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileSword3");

            name = "Swordmaster";
            blocksEnemies = true;
            cost = 500;
            firingRate = 8;
            range = 130;
            texture = CGame.instance.LoadTexture2D("TowerSword3_1a");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerSword3_1a(cell);
        }
    }

    public class CTowerSword3_2b : CTower
    {
        public CTowerSword3_2b()
        {
        }

        public CTowerSword3_2b(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Dualer has the top sword damage of 8 and the top sword slow of 0.3.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "SwordSwing";
            projectileDamage = 8;
            projectileDamageType = (int)CGame.DamageTypes.Sword;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = 0.3f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileSword3");

            name = "Dualer";
            blocksEnemies = true;
            cost = 600;
            firingRate = 10;
            range = 135;
            texture = CGame.instance.LoadTexture2D("TowerSword3_2b");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerSword3_2b(cell);
        }
    }

    public class CTowerSword3_2a : CTower
    {
        public CTowerSword3_2a()
        {
        }

        public CTowerSword3_2a(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Blade Lord sits between the other two at 7 damage and 0.25 slow, with range 135 like
        /// Dualer.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "SwordSwing";
            projectileDamage = 7;
            projectileDamageType = (int)CGame.DamageTypes.Sword;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = 0.25f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileSword3");

            name = "Blade Lord";
            blocksEnemies = true;
            cost = 600;
            firingRate = 8;
            range = 135;
            texture = CGame.instance.LoadTexture2D("TowerSword3_2a");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerSword3_2a(cell);
        }
    }

    #endregion

    //####################################################################
    //#### LANCER
    //#### Tower: Lancer
    //#### TIER 0
    //####################################################################

    #region Lancer

    public class CTowerLance1 : CTower
    {
        public CTowerLance1()
        {
        }

        public CTowerLance1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// The Lancer has the longest tier-0 range at 140; damage, speed and slow match the other
        /// tier-0 towers.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "LanceSwing";
            projectileDamage = .7f;
            projectileDamageType = (int)CGame.DamageTypes.Lance;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = .1f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileLance1");

            name = "Lancer";
            blocksEnemies = true;
            cost = 100;
            firingRate = 15;
            range = 140;
            texture = CGame.instance.LoadTexture2D("TowerLance1");
            buildableTexture = CGame.instance.LoadTexture2D("BuildLance1");
            // Lancer's two branches lead to the classes CTowerLance2_1 and CTowerLance2_2.
            upgrade1 = new CTowerLance2_1();
            upgrade2 = new CTowerLance2_2();
            description = name + "\nCost: $" + cost;
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerLance1(cell);
        }
    }

    #endregion

    //####################################################################
    //#### TOWER SNIPER
    //#### Advanced Tower: Sniper
    //#### TIER 1
    //####################################################################

    #region Sniper

    //####################################################################
    //#### OFF & DEF TOWER
    //#### Advanced Tower: Offensive and Defensive
    //#### TIER 1a
    //####################################################################

    #endregion

    //####################################################################
    //#### LANCE TOWERS
    //#### Advanced Towers: General, Paladin, Lance Lord, Dragon Knight
    //#### TIER 2
    //####################################################################

    #region Lance Tier 2

    public class CTowerLance3_1a : CTower
    {
        public CTowerLance3_1a()
        {
        }

        public CTowerLance3_1a(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// General has the highest slow in this file at 0.5 and the highest firingRate value at 19,
        /// with range 150.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "LanceSwing";
            projectileDamage = 9;
            projectileDamageType = (int)CGame.DamageTypes.Lance;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = 0.5f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileLance3");

            name = "General";
            blocksEnemies = true;
            cost = 500;
            firingRate = 19;
            range = 150;
            texture = CGame.instance.LoadTexture2D("TowerLance3_1a");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerLance3_1a(cell);
        }
    }

    public class CTowerLance3_1b : CTower
    {
        public CTowerLance3_1b()
        {
        }

        public CTowerLance3_1b(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Paladin keeps the General's range of 150 but drops to 6 damage, 0.2 slow and a
        /// firingRate of 12.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "LanceSwing";
            projectileDamage = 6;
            projectileDamageType = (int)CGame.DamageTypes.Lance;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = 0.2f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileLance3");

            name = "Paladin";
            blocksEnemies = true;
            cost = 500;
            firingRate = 12;
            range = 150;
            texture = CGame.instance.LoadTexture2D("TowerLance3_1b");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerLance3_1b(cell);
        }
    }

    public class CTowerLance3_2a : CTower
    {
        public CTowerLance3_2a()
        {
        }

        public CTowerLance3_2a(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Lance Lord and Dragon Knight share the longest tower range here, 155; Lance Lord adds 10
        /// damage and projectile speed 9.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "LanceSwing";
            projectileDamage = 10;
            projectileDamageType = (int)CGame.DamageTypes.Lance;
            projectileMaximumSpeed = 9;
            projectileSlowEffect = 0.25f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileLance3");

            name = "Lance Lord";
            blocksEnemies = true;
            cost = 600;
            firingRate = 12;
            range = 155;
            texture = CGame.instance.LoadTexture2D("TowerLance3_2a");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerLance3_2a(cell);
        }
    }

    public class CTowerLance3_2b : CTower
    {
        public CTowerLance3_2b()
        {
        }

        public CTowerLance3_2b(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Dragon Knight matches the General's 9 damage at a cost of 600, with 0.2 slow and a
        /// firingRate of 11.
        /// </summary>
        public override void AssignStatistics()
        {
            projectile = new CProjectileInstance();
            firingSound = "LanceSwing";
            projectileDamage = 9;
            projectileDamageType = (int)CGame.DamageTypes.Lance;
            projectileMaximumSpeed = 8;
            projectileSlowEffect = 0.2f;
            projectileTexture = CGame.instance.LoadTexture2D("ProjectileLance3");

            name = "Dragon Knight";
            blocksEnemies = true;
            cost = 600;
            firingRate = 11;
            range = 155;
            texture = CGame.instance.LoadTexture2D("TowerLance3_2b");
        }

        public override CTower Create(CCell cell)
        {
            return new CTowerLance3_2b(cell);
        }
    }

    #endregion

    //####################################################################
    //#### ENEMIES
    //#### Enemies also all have weaknesses and resistances.  Setting
    //#### the armor type allows the game to follow the weapon triangle.
    //####################################################################

    #region Axe Infantry

    internal class CEnemyAxe1 : CEnemy
    {
        public CEnemyAxe1()
        {
        }

        /// <summary>
        /// Each enemy class has the same constructor pair as the towers; the CCell goes to the
        /// CEnemy base, and no Create override appears on enemies.
        /// </summary>
        public CEnemyAxe1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// hp is copied from maximumHP only after maximumHP is set, so every enemy starts at full
        /// health; swapping the two lines would copy whatever maximumHP held before. At face value
        /// an Axeman's 0.7 per hit needs 15 hits for these 10 hp, since 14 hits leave 0.2.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 10;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Axe;
            acceleration = .1f;
            maximumSpeed = 1.8f;
            scoreReward = 1;
            // At 5 money each, the 35 of these in wave 4 pay 175 if all are killed.
            moneyReward = 5;
            texture = CGame.instance.LoadTexture2D("EnemyAxe1");
        }
    }

    internal class CEnemyAxe2 : CEnemy
    {
        public CEnemyAxe2()
        {
        }

        public CEnemyAxe2(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Tier 2 of each infantry line roughly doubles or triples hp and doubles moneyReward to
        /// 10, while speed rises by only 0.1.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 25;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Axe;
            acceleration = .1f;
            maximumSpeed = 1.9f;
            scoreReward = 1;
            moneyReward = 10;
            texture = CGame.instance.LoadTexture2D("EnemyAxe2");
        }
    }

    internal class CEnemyAxe3 : CEnemy
    {
        public CEnemyAxe3()
        {
        }

        public CEnemyAxe3(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// 42 hp and 15 money each; the 50 in wave 14 pay 750 if all are killed.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 42;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Axe;
            acceleration = .1f;
            maximumSpeed = 2;
            scoreReward = 1;
            moneyReward = 15;
            texture = CGame.instance.LoadTexture2D("EnemyAxe3");
        }
    }

    #endregion

    #region Lance Infantry

    internal class CEnemyLance1 : CEnemy
    {
        public CEnemyLance1()
        {
        }

        public CEnemyLance1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Lance infantry trade hp for speed against the axe line: 7 hp at 2.1 against 10 hp at 1.8
        /// in tier 1.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 7;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Lance;
            acceleration = .1f;
            maximumSpeed = 2.1f;
            scoreReward = 1;
            moneyReward = 5;
            texture = CGame.instance.LoadTexture2D("EnemyLance1");
        }
    }

    internal class CEnemyLance2 : CEnemy
    {
        public CEnemyLance2()
        {
        }

        public CEnemyLance2(CCell cell) : base(cell)
        {
        }

        public override void AssignStatistics()
        {
            maximumHP = 21;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Lance;
            acceleration = .1f;
            maximumSpeed = 2.2f;
            scoreReward = 1;
            moneyReward = 10;
            texture = CGame.instance.LoadTexture2D("EnemyLance2");
        }
    }

    internal class CEnemyLance3 : CEnemy
    {
        public CEnemyLance3()
        {
        }

        public CEnemyLance3(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Tier 3 lance infantry gets 35 hp and 2.3 speed; waves 15 and 17 use 55 and 50 of them.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 35;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Lance;
            acceleration = .1f;
            maximumSpeed = 2.3f;
            scoreReward = 1;
            moneyReward = 15;
            texture = CGame.instance.LoadTexture2D("EnemyLance3");
        }
    }

    #endregion

    #region Sword Infantry

    internal class CEnemySword1 : CEnemy
    {
        public CEnemySword1()
        {
        }

        public CEnemySword1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Sword infantry is the weakest but quickest line: 5 hp, with acceleration 0.3 against 0.1
        /// and a top speed of 2.5.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 5;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Sword;
            acceleration = .3f;
            maximumSpeed = 2.5f;
            scoreReward = 1;
            moneyReward = 5;
            texture = CGame.instance.LoadTexture2D("EnemySword1");
        }
    }

    internal class CEnemySword2 : CEnemy
    {
        public CEnemySword2()
        {
        }

        public CEnemySword2(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// 17 hp and 2.6 speed; waves 8, 11 and 12 use 30, 30 and 35 of them.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 17;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.Sword;
            acceleration = .3f;
            maximumSpeed = 2.6f;
            scoreReward = 1;
            moneyReward = 10;
            texture = CGame.instance.LoadTexture2D("EnemySword2");
        }
    }

    #endregion

    #region Bonus Enemies

    internal class CEnemyNoWeapon1 : CEnemy
    {
        public CEnemyNoWeapon1()
        {
        }

        public CEnemyNoWeapon1(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// armorType None keeps these outside the sword, axe and lance codes; at 2 hp and 10 money,
        /// the 10 in wave 0 and 20 in wave 1 pay 300 if all are killed.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 2;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.None;
            acceleration = .1f;
            maximumSpeed = 1.5f;
            scoreReward = 1;
            moneyReward = 10;
            texture = CGame.instance.LoadTexture2D("EnemyNoWeapon1");
        }
    }

    internal class CEnemyNoWeapon2 : CEnemy
    {
        public CEnemyNoWeapon2()
        {
        }

        public CEnemyNoWeapon2(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Used as the single enemy of wave 7; 200 hp and a 300 reward, which equals the cost of a
        /// Pirate or Thief, and a scoreReward of 20 against 1 for infantry.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 200;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.None;
            acceleration = .3f;
            maximumSpeed = 1.5f;
            scoreReward = 20;
            moneyReward = 300;
            texture = CGame.instance.LoadTexture2D("EnemyNoWeapon2");
        }
    }

    internal class CEnemyNoWeapon3 : CEnemy
    {
        public CEnemyNoWeapon3()
        {
        }

        public CEnemyNoWeapon3(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// Wave 13's single enemy: three times the previous bonus in both hp and money, 600 and
        /// 900, with speed raised to 2.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 600;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.None;
            acceleration = .3f;
            maximumSpeed = 2;
            scoreReward = 20;
            moneyReward = 900;
            texture = CGame.instance.LoadTexture2D("EnemyNoWeapon3");
        }
    }

    internal class CEnemyNoWeapon4 : CEnemy
    {
        public CEnemyNoWeapon4()
        {
        }

        public CEnemyNoWeapon4(CCell cell) : base(cell)
        {
        }

        /// <summary>
        /// The toughest and fastest enemy here at 1000 hp and speed 3; it is the single enemy of
        /// wave 19 and all 500 enemies of the final wave 20, which would pay 750000 if every one
        /// were killed.
        /// </summary>
        public override void AssignStatistics()
        {
            maximumHP = 1000;
            hp = maximumHP;
            armorType = (int)CGame.DamageTypes.None;
            acceleration = .3f;
            maximumSpeed = 3;
            scoreReward = 20;
            moneyReward = 1500;
            texture = CGame.instance.LoadTexture2D("EnemyNoWeapon4");
        }
    }

    #endregion
}
