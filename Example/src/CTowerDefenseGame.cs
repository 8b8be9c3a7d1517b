using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NordaVo;

namespace Example
{
    //####################################################################
    //#### TOWER DEFENSE
    //#### Where all the games magic happens.  Any enemies, towers, and waves
    //#### that are gonna be used HAVE to be loaded here.
    //#### Maps and Backgrounds are also loaded and given to the game.
    //#### While, we're at it, we go ahead and initialize some values that
    //#### we intend to use later in the game as well.
    //####################################################################

    public class CTowerDefenseGame : CGame
    {
        #region Constructors
        /// <summary>
        /// Uses the parameterless base setup. SetupGame fills in the map, towers and waves.
        /// </summary>
        public CTowerDefenseGame() : base(new CIO(), new CMap(), new CCommander())
        {
        }

        #endregion

        #region Inherited Methods

        /// <summary>
        /// This method runs at each (re)start. Live objects are cleared first so that nothing from
        /// an earlier game remains on the new map.
        /// </summary>
        public override void SetupGame()
        {
            enemies.Clear();
            projectiles.Clear();
            towers.Clear();

            // The buildable list is only filled on the first call. After that, resetGame stays
            // true, so restarting does not add a second copy of each tower.
            if (!resetGame)
            {
                //####################################################################
                //#### TOWERS
                //#### Creating a new tower is nice, and easy.  We can assign
                //#### all the things that we talked about earlier here, or we
                //#### could use variables to tailor it appropriately for our
                //#### game.  The other assignments, such as firingSound and such
                //#### are optional.
                //####################################################################

                #region Towers

                {
                    //#### Default Building Tower
                    buildableTowers.Add(new CTowerWall());

                    //#### Tier 0
                    buildableTowers.Add(new CTowerAxe1());
                    // The order of additions sets the order of the buildable list: wall, axe,
                    // lance, sword.
                    buildableTowers.Add(new CTowerLance1());
                    buildableTowers.Add(new CTowerSword1());

                    // The flag is raised only after the list is filled; it is never lowered in
                    // this class.
                    resetGame = true;
                }

                #endregion
            }

            //####################################################################
            //#### MAP
            //#### Here we create a new map.  We are not loading from a file
            //#### but have the option to do so.  Note for Tower Defense:
            //#### every map should have cells that have a position on it
            //#### set in the 'startCells' list.
            //####################################################################

            #region Map

            {
                // A 20x20 grid, so every index used below must stay between 0 and 19.
                map.NewMap(20, 20);

                // Each cell's texture is random: tall grass with chance 1/2 + 1/2*2/3*2/3 = 13/18,
                // Trees1 with chance 1/6 and Trees2 with chance 1/9. For example, about 289, 67
                // and 44 of the 400 cells.
                for (var x = 0; x < map.Width; x++)
                    for (var y = 0; y < map.Height; y++)
                    {
                        // The nested rolls are only visual; the code here sets no blocking or cost
                        // on any cell.
                        if (random.Next(2) == 1)
                            map[x, y].texture = LoadTexture2D("BackgroundTallGrass");
                        else
                        {
                            if (random.Next(3) == 1)
                                map[x, y].texture = LoadTexture2D("BackgroundTrees1");
                            else
                            {
                                if (random.Next(3) == 1)
                                    map[x, y].texture = LoadTexture2D("BackgroundTrees2");
                                else
                                    map[x, y].texture = LoadTexture2D("BackgroundTallGrass");
                            }
                        }
                    }
            }
            #endregion

            //####################################################################
            //#### COMMANDER
            //#### Right now all our commander does is restore money.  We start
            //#### with 500 money, and 50 lives.  Since we want to go ahead and
            //#### build our defense first, the GamePhase is set to build.
            //####################################################################

            #region Commander

            commander.money = 500;
            // Money starts at 500, which is enough for five tier 0 towers at 100 each, or ten
            // walls at 50.
            commander.score = 0;
            commander.Lives = 50;
            // The build phase comes first, so the player can place towers before the first wave
            // starts.
            GamePhase = EGamePhase.building;

            #endregion


            //####################################################################
            //#### START CELLS
            //#### These are the places where the enemies will originate
            //#### from.  For this particular map we will be adding 5
            //#### Starting spots, in various places.
            //####################################################################

            #region Start Cells

            startCells.Add(map[0, 9]);
            // The five entry points sit on the middle row (y 9) and the last row (y 19). The
            // indices must lie inside the 20x20 map set up above.
            startCells.Add(map[19, 9]);
            // This entry is the corner at (0, 19); another sits at (19, 19).
            startCells.Add(map[0, 19]);
            startCells.Add(map[9, 19]);
            startCells.Add(map[19, 19]);

            #endregion

            //####################################################################
            //#### EXIT CELLS
            //#### These are the places where enemies will try to get to.
            //####################################################################

            #region Exit Cells

            exitCells.Add(map[9, 0]);

            #endregion

            //####################################################################
            //#### TEXTURES
            //#### Here we set the Exit and Start Cell textures, so they
            //#### will be displayed when validated in the game.  Even if we
            //#### can't get to them (no possible path).
            //####################################################################

            #region Textures

            startCellTexture = LoadTexture2D("CellStart");
            // These textures mark start and exit cells even when no path reaches them.
            exitCellTexture = LoadTexture2D("CellExit");

            #endregion

            //####################################################################
            //#### WAVES
            //#### This is where everything comes together.
            //#### First, a new Wave is created with a certain amount of
            //#### time between the start of each Enemy spawn.
            //#### Second, the wave has a string description that we can
            //#### use to display what the enemy is, how rewarding they are
            //#### to kill, and possible hints.
            //#### Third, the wave has a method to Add enemies to it.  We
            //#### tell it how many enemies of a given type we want in that
            //#### wave.
            //####
            //#### These waves of enemies are where a game of tower defense
            //#### really gets started.  Keeping track of all this and creating
            //#### the enemies in a certain amount of time can be a hassle.
            //#### With this structure, it really makes it a breeze.
            //#### Finally, if we wanted to add a new enemy, we can do it in
            //#### two lines, or even just one if we want to use a for loop.
            //####################################################################

            #region Waves

            waves = new CWave[21];

            // The CWave argument falls steadily from 40 to 5 over waves 0 to 19, then returns to
            // 30 for the final wave. The array has 21 slots, and each index 0 to 20 must be
            // filled.
            waves[0] = new CWave(40);
            // Each description is shown for the wave it belongs to; from wave 2 on, the text names
            // the enemies the wave adds.
            waves[0].description = "Use the towers in the top-right to defend the throne!";
            waves[0].AddEnemies<CEnemyNoWeapon1>(10);

            waves[1] = new CWave(35);
            // The triangle reads sword beats axe, axe beats lance and lance beats sword. This
            // matches damage and armor types 3 > 1 > 2 > 3.
            waves[1].description = "Use the weapon triagle to your advantage! (S>A>L>S)";
            waves[1].AddEnemies<CEnemyNoWeapon1>(20);

            waves[2] = new CWave(30);
            waves[2].description = "Next: Lance";
            waves[2].AddEnemies<CEnemyLance1>(20);

            waves[3] = new CWave(29);
            waves[3].description = "Next: Sword";
            waves[3].AddEnemies<CEnemySword1>(30);

            waves[4] = new CWave(27);
            waves[4].description = "Next: Axe";
            waves[4].AddEnemies<CEnemyAxe1>(35);

            waves[5] = new CWave(26);
            waves[5].description = "Next: Sword & Lance";
            waves[5].AddEnemies<CEnemySword1>(20);
            waves[5].AddEnemies<CEnemyLance1>(20);

            waves[6] = new CWave(24);
            waves[6].description = "Next: Sword & Lance & Axe";
            waves[6].AddEnemies<CEnemySword1>(25);
            waves[6].AddEnemies<CEnemyLance1>(25);
            // Mixed waves add their groups one after another; this wave holds 25 + 25 + 25 = 75
            // enemies.
            waves[6].AddEnemies<CEnemyAxe1>(25);

            waves[7] = new CWave(23);
            waves[7].description = "Next: Bonus Round! See how well you do!";
            // The bonus waves (7, 13 and 19) hold one high-reward unarmed enemy each.
            waves[7].AddEnemies<CEnemyNoWeapon2>(1);

            waves[8] = new CWave(21);
            waves[8].description = "Next: Sword";
            waves[8].AddEnemies<CEnemySword2>(30);

            waves[9] = new CWave(20);
            waves[9].description = "Next: Axe";
            waves[9].AddEnemies<CEnemyAxe2>(40);

            waves[10] = new CWave(18);
            waves[10].description = "Next: Lance";
            waves[10].AddEnemies<CEnemyLance2>(50);

            waves[11] = new CWave(17);
            waves[11].description = "Next: Axe & Sword";
            waves[11].AddEnemies<CEnemyAxe2>(30);
            waves[11].AddEnemies<CEnemySword2>(30);

            waves[12] = new CWave(15);
            waves[12].description = "Next: Sword & Lance & Axe";
            waves[12].AddEnemies<CEnemySword2>(35);
            waves[12].AddEnemies<CEnemyLance2>(35);
            // This wave holds 35 * 3 = 105 second-rank enemies.
            waves[12].AddEnemies<CEnemyAxe2>(35);

            waves[13] = new CWave(14);
            waves[13].description = "Next: Bonus Round!";
            waves[13].AddEnemies<CEnemyNoWeapon3>(1);

            waves[14] = new CWave(12);
            waves[14].description = "Next: Axe";
            waves[14].AddEnemies<CEnemyAxe3>(50);

            waves[15] = new CWave(11);
            waves[15].description = "Next: Lance";
            waves[15].AddEnemies<CEnemyLance3>(55);

            waves[16] = new CWave(9);
            waves[16].description = "Next: Sword";
            waves[16].AddEnemies<CEnemySword3>(60);

            waves[17] = new CWave(8);
            waves[17].description = "Next: Lance & Axe";
            waves[17].AddEnemies<CEnemyLance3>(50);
            waves[17].AddEnemies<CEnemyAxe3>(50);

            waves[18] = new CWave(6);
            waves[18].description = "Next: Sword & Lance & Axe";
            waves[18].AddEnemies<CEnemySword3>(50);
            waves[18].AddEnemies<CEnemyLance3>(50);
            // This wave holds 150 third-rank enemies with the second-shortest spawn gap (6).
            waves[18].AddEnemies<CEnemyAxe3>(50);

            waves[19] = new CWave(5);
            waves[19].description = "Next: Bonus Round";
            waves[19].AddEnemies<CEnemyNoWeapon4>(1);

            waves[20] = new CWave(30);
            waves[20].description = "You Won! Now see how long you can survive!";
            // The closing wave of 500 enemies of the strongest type, each with 1000 HP, serves as
            // an endurance round.
            waves[20].AddEnemies<CEnemyNoWeapon4>(500);

            #endregion

            //####################################################################
            //#### BACKGROUND COLOR
            //#### Every game should set this to a suitable background color.
            //####################################################################

            io.backgroundColor = new Color(20, 20, 20);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Stays false until the first SetupGame has filled buildableTowers, and guards that list
        /// against duplicates on restart.
        /// </summary>
        private bool resetGame;

        #endregion
    }
}
