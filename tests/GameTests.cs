/*
 * Drives the real game window through the shared GameFixture. Each test first resets the game to
 * its first wave with Start. It then either clicks screen points through the fixture, so that one
 * update sees the click, or runs game code directly inside Run on the window's thread. Assertions
 * read game state, playing sounds and back-buffer pixels of the frame last drawn. Several tests
 * set the phase to defending by hand to tick enemies, towers or projectiles themselves, then set
 * it back, because the same game lives on into the next test. Two tests send real input through
 * xdotool for code that polls the devices itself.
 */
using System;
using System.Linq;
using System.Reflection;
using Alneren.XNA;
using Example;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using NordaVo;
using CGame = NordaVo.CGame;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every class in the "Window" collection receives the same GameFixture, and xUnit does not run
    /// tests of one collection in parallel, so only one test touches the window at a time.
    /// </summary>
    [Collection("Window")]
    public class GameTests
    {
        private readonly GameFixture my;

        /// <summary>
        /// xUnit hands in the collection's single fixture; the game it holds keeps whatever the
        /// previous test left until Start runs.
        /// </summary>
        public GameTests(GameFixture fixture)
        {
            my = fixture;
        }

        private TestGame Game { get { return my.Game; } }

        /// <summary>
        /// Restart runs on the window's thread and sets up wave 0 again. Hover(0, 0) then rests the
        /// mouse at the top-left with no button held and lets a frame be drawn, so clicks and pixel
        /// reads start from a known frame.
        /// </summary>
        private void Start()
        {
            my.Run(() => Game.Restart());
            my.Hover(0, 0);
        }

        /// <summary>
        /// Each colour channel may differ by at most 7, and alpha is ignored. For example, expected
        /// (230, 200, 40) accepts a drawn (236, 195, 40) but not (238, 200, 40).
        /// </summary>
        private static void AssertColor(Color expected, Color actual)
        {
            Assert.True(Math.Abs(expected.R - actual.R) < 8 && Math.Abs(expected.G - actual.G) < 8 && Math.Abs(expected.B - actual.B) < 8,
                "expected " + expected + ", drawn " + actual);
        }

        /// <summary>
        /// Looks up the enemy class by name in the game's assembly under the Example namespace and
        /// passes the cell to its constructor. An unknown name makes GetType return null, so
        /// CreateInstance throws.
        /// </summary>
        private static CEnemy Enemy(string name, CCell cell)
        {
            return (CEnemy)Activator.CreateInstance(typeof(CTowerDefenseGame).Assembly.GetType("Example." + name), cell);
        }

        /// <summary>
        /// Calls Game.Tick on the calling thread, so it must be used inside my.Run. The condition
        /// is tested before each tick, so a condition that already holds costs no ticks. At most
        /// limit ticks run: with limit 40, ticks 0 to 39 pass and the check at 40 fails.
        /// </summary>
        private void TickUntil(Func<bool> done, int limit)
        {
            int ticks = 0;
            while (!done())
            {
                Assert.True(ticks++ < limit, "gave up after " + limit + " ticks");
                Game.Tick();
            }
        }

        /// <summary>
        /// Everything read here comes from the frame drawn by Start's hover, before any click.
        /// </summary>
        [Fact]
        public void G1_StartShowsTheMapTheBarsAndTheStatus()
        {
            Start();
            my.Run(() =>
            {
                Assert.Equal("Tower Defense", my.IO.Window.Title);
                Assert.Equal(new Point(1024, 768), new Point(my.IO.GraphicsDevice.Viewport.Width, my.IO.GraphicsDevice.Viewport.Height));
                Assert.True(HelperDrawing.Initialized);

                Assert.Equal(new Point(20, 20), new Point(Game.map.Width, Game.map.Height));
                // Every one of the 400 cells must use one of these three ground textures.
                string[] grounds = { "Textures\\BackgroundTallGrass", "Textures\\BackgroundTrees1", "Textures\\BackgroundTrees2" };
                for (int x = 0; x < 20; x++)
                    for (int y = 0; y < 20; y++)
                        Assert.Contains(Game.map[x, y].texture.Name, grounds);
                // Compared as sets, so the order of Game.startCells does not matter; only the last
                // exit cell is checked.
                Point[] starts = { new Point(0, 9), new Point(19, 9), new Point(0, 19), new Point(9, 19), new Point(19, 19) };
                Assert.Equal(starts.ToHashSet(), Game.startCells.Select(cell => new Point(cell.X, cell.Y)).ToHashSet());
                Assert.Equal(new Point(9, 0), new Point(Game.exitCells.Last().X, Game.exitCells.Last().Y));

                Assert.Equal(new[] { "Wall", "Axeman", "Lancer", "Swordsman" }, Game.buildableTowers.Select(tower => tower.name));
                Assert.Equal(50, Game.commander.Lives);
                Assert.Equal(0, Game.CurrentWaveIndex);
                Assert.Equal(0, Game.commander.score);
                Assert.Equal(500, Game.commander.money);
                Assert.Equal(CGame.EGamePhase.building, Game.GamePhase);
                Assert.True(my.IO.music_building.IsPlaying);

                // Cell centres sit at x * 32 + 16. These samples are the exit cell (9, 0), the
                // start cell (0, 9), build bar slot 1 at the same point ClickBuildBar uses, and a
                // point 12 pixels right of and below ClickNextWave's point, which is the button's
                // middle.
                AssertColor(new Color(230, 200, 40), my.Pixel(9 * 32 + 16, 16));
                AssertColor(new Color(60, 90, 220), my.Pixel(16, 9 * 32 + 16));
                AssertColor(new Color(200, 60, 40), my.Pixel(1024 - 50, 32 + 32 + 16));
                AssertColor(new Color(40, 160, 60), my.Pixel(1024 - 160 + 28, 768 - 50 + 20));
                // Pixels 31 to 33 of row 100 straddle the border between cell columns 0 and 1, at
                // x = 32, where a white grid line is expected.
                Color[] gridLine = new Color[3];
                my.IO.GraphicsDevice.GetBackBufferData(new Rectangle(31, 100, 3, 1), gridLine, 0, 3);
                Assert.Contains(Color.White, gridLine);
                // Somewhere in this 400 by 16 strip there must be a near-white pixel, with every
                // channel above 200.
                Color[] status = new Color[400 * 16];
                my.IO.GraphicsDevice.GetBackBufferData(new Rectangle(312, 704, 400, 16), status, 0, status.Length);
                Assert.Contains(status, pixel => pixel.R > 200 && pixel.G > 200 && pixel.B > 200);
            });
        }

        [Fact]
        public void G2_BuildPlacesAndChargesOrRefusesWithNothingKept()
        {
            Start();
            // Selecting slot 1 plays the select sound and draws white 16 pixels left of the slot's
            // middle.
            my.ClickBuildBar(1);
            my.Run(() =>
            {
                Assert.True(my.IO.sound_select.IsPlaying);
                AssertColor(Color.White, my.Pixel(1024 - 50 - 16, 32 + 32 + 16));
            });
            // Placing the Axeman takes 100 of the 500. Money is then cut to 99 so that the next
            // placement cannot be afforded.
            my.ClickCell(5, 5);
            my.Run(() =>
            {
                CTower axeman = Game.map[5, 5].Tower;
                Assert.IsType<CTowerAxe1>(axeman);
                Assert.Same(Game.map[5, 5], axeman.Cell);
                Assert.Equal(new[] { axeman }, Game.towers);
                Assert.Equal(400, Game.commander.money);
                Game.commander.money = 99;
            });
            // The refused build leaves the cell empty and the 99 untouched, and it plays the error
            // sound. Money goes back to 500 for the walls.
            my.ClickCell(6, 5);
            my.Run(() =>
            {
                Assert.Null(Game.map[6, 5].Tower);
                Assert.Equal(99, Game.commander.money);
                Assert.True(my.IO.sound_error.IsPlaying);
                Game.commander.money = 500;
            });

            // Walls beside the exit, then one below it that would shut every start out.
            my.ClickBuildBar(0);
            // Two walls take 500 down to 480, 10 each.
            my.ClickCell(8, 0);
            my.ClickCell(10, 0);
            my.Run(() => Assert.Equal(480, Game.commander.money));
            // Row 0 is the map's top edge, so a wall at (9, 1), with walls already at (8, 0) and
            // (10, 0), would seal off the exit at (9, 0). It is refused without a charge. The
            // tower count stays at 3: the Axeman and the two walls.
            my.ClickCell(9, 1);
            my.Run(() =>
            {
                Assert.Null(Game.map[9, 1].Tower);
                Assert.Equal(3, Game.towers.Count);
                Assert.Equal(480, Game.commander.money);
                Assert.True(my.IO.sound_error.IsPlaying);
                Assert.True(Game.AllStartsCanReachExits());
            });
        }

        /// <summary>
        /// Start cell (0, 9) lies on the left edge. Walls at (0, 8) and (1, 9) still leave (0, 10)
        /// open; walling (0, 10) as well closes its last way out.
        /// </summary>
        [Fact]
        public void BlockingAStartFromTheExitIsFound()
        {
            Start();
            my.Run(() =>
            {
                new CTowerWall(Game.map[0, 8]);
                new CTowerWall(Game.map[1, 9]);
                Assert.True(Game.AllStartsCanReachExits());
                new CTowerWall(Game.map[0, 10]);
                Assert.False(Game.AllStartsCanReachExits());
            });
        }

        /// <summary>
        /// Draws the window once with the mouse resting at a point, in the test's own step, so that a throw fails the
        /// test instead of ending the window's thread. After a throw the sprite batch it left begun is ended and the
        /// mouse is moved off the map and the buttons, so that the window's next frame can be drawn.
        /// </summary>
        private void RenderHovering(Point point)
        {
            // Previous and current are set to the same released state, so the frame sees a hover
            // and no click.
            my.IO.inputs.mouseStates.previous = my.IO.inputs.mouseStates.current = GameFixture.Mouse(point.X, point.Y, ButtonState.Released);
            try
            {
                // OnRender is not public, so it is invoked by reflection. An exception it throws
                // reaches the catch wrapped in a TargetInvocationException.
                typeof(CIO).GetMethod("OnRender", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(my.IO, null);
            }
            catch
            {
                HelperDrawing.spriteBatch.End();
                // The map ends at y = 640, so (0, 700) lies below it, at the left edge.
                my.IO.inputs.mouseStates.current = GameFixture.Mouse(0, 700, ButtonState.Released);
                throw;
            }
        }

        [Fact]
        public void G3_ManageLevelsUpClassesUpAndDisbandsATower()
        {
            Start();
            my.ClickBuildBar(1);
            my.ClickCell(5, 5);
            // A second click on the tower's own cell selects it, which the verticalOffset of 1
            // reflects.
            my.ClickCell(5, 5);
            my.Run(() =>
            {
                Assert.True(my.IO.sound_select.IsPlaying);
                Assert.Equal(1, Game.map[5, 5].Tower.verticalOffset);

                // A tower with only one of its two upgrades has nothing to tell of the other one's button.
                CTower axeman = Game.map[5, 5].Tower, fighter = axeman.upgrade1, pirate = axeman.upgrade2;
                // Each upgrade is removed only while its button is hovered and rendered, and then
                // put back before the clicks below.
                axeman.upgrade1 = null;
                RenderHovering(GameFixture.LevelUpButton);
                axeman.upgrade1 = fighter;
                axeman.upgrade2 = null;
                RenderHovering(GameFixture.ClassUpButton);
                axeman.upgrade2 = pirate;
            });

            // Levelling up costs 200: 400 goes down to 200, and the tower becomes CTowerAxe2_1.
            my.ClickLevelUp();
            my.Run(() =>
            {
                Assert.IsType<CTowerAxe2_1>(Game.map[5, 5].Tower);
                Assert.Equal(200, Game.commander.money);
                Assert.True(my.IO.sound_levelUp.IsPlaying);
            });

            // With 200 left the class-up is refused, the tower stays the same and the error sound
            // plays. Money is then raised to 1000.
            my.ClickClassUp();
            my.Run(() =>
            {
                Assert.IsType<CTowerAxe2_1>(Game.map[5, 5].Tower);
                Assert.Equal(200, Game.commander.money);
                Assert.True(my.IO.sound_error.IsPlaying);
                Game.commander.money = 1000;
            });

            // The class-up costs 600: 1000 goes down to 400. The new CTowerAxe3_2a replaces the
            // old tower in Game.towers instead of being added beside it.
            my.ClickClassUp();
            CTower axeLord = null;
            my.Run(() =>
            {
                axeLord = Game.map[5, 5].Tower;
                Assert.IsType<CTowerAxe3_2a>(axeLord);
                Assert.Equal(400, Game.commander.money);
                Assert.Equal(new[] { axeLord }, Game.towers);
            });

            // Disbanding empties the cell and the tower list. The expected total is 400 + 300 =
            // 700, half of the 600 just paid.
            my.ClickDisband();
            my.Run(() =>
            {
                Assert.Null(Game.map[5, 5].Tower);
                Assert.Empty(Game.towers);
                Assert.Equal(400 + 600 / 2, Game.commander.money);
            });
        }

        [Fact]
        public void G4_AWaveSpawnsWalksToTheExitAndEndsInTheNextBuildingPhase()
        {
            Start();
            // The first enemy appears on a start cell's centre; its position is rounded because it
            // is a float vector.
            my.ClickNextWave();
            my.Run(() =>
            {
                Assert.Equal(CGame.EGamePhase.defending, Game.GamePhase);
                Assert.True(my.IO.music_defending.IsPlaying);
                CEnemy first = Game.enemies[0];
                Assert.Contains(Game.startCells, cell => cell.CenterPosition == Vector2.Round(first.position));
                // The second enemy must appear within 40 ticks of the first.
                TickUntil(() => Game.enemies.Count == 2, 40);

                // With no towers every one of the ten enemies of the first wave reaches the exit.
                TickUntil(() => Game.GamePhase == CGame.EGamePhase.building, 20000);
                // Ten escapes at one life each take 50 down to 40, and the wave index moves on to
                // 1.
                Assert.Equal(40, Game.commander.Lives);
                Assert.Equal(1, Game.CurrentWaveIndex);
                Assert.Empty(Game.enemies);
            });
            // Checked in a later update, after the one in which the ticks ran.
            my.Run(() => Assert.True(my.IO.music_building.IsPlaying));

            // Towers beside the exit kill some of the twenty; each kill pays, each escape costs a life.
            my.Run(() =>
            {
                // Four Swordsmen (buildable slot 3) stand on both sides of the column below the
                // exit. The final check expects 500 plus 10 per kill, so these placements are not
                // charged.
                foreach (Point place in new[] { new Point(8, 1), new Point(10, 1), new Point(8, 2), new Point(10, 2) })
                    Game.buildableTowers[3].Create(Game.map[place]);
            });
            my.ClickNextWave();
            my.Run(() =>
            {
                TickUntil(() => Game.GamePhase == CGame.EGamePhase.building, 20000);
                // Score counts kills, and lost lives count escapes. For example, 12 killed and 8
                // escaped make 20, and money becomes 500 + 120 = 620.
                int killed = Game.commander.score, escaped = 40 - Game.commander.Lives;
                Assert.True(killed > 0);
                Assert.Equal(20, killed + escaped);
                Assert.Equal(500 + 10 * killed, Game.commander.money);
                Assert.Equal(2, Game.CurrentWaveIndex);
            });
        }

        [Fact]
        public void EnemyReplansWhenATowerBlocksItsPath()
        {
            Start();
            my.Run(() =>
            {
                // Setting the phase directly starts no wave, so this enemy is the only one that
                // moves.
                Game.GamePhase = CGame.EGamePhase.defending;
                CEnemy enemy = Enemy("CEnemyNoWeapon1", Game.map[0, 0]);
                // A first tick before the wall is placed, so the wall lands after the enemy has
                // begun on its way.
                enemy.Tick();
                new CTowerWall(Game.map[3, 0]);
                int ticks = 0;
                while (Game.enemies.Contains(enemy))
                {
                    Assert.True(ticks++ < 2000);
                    enemy.Tick();
                    // The enemy must never stand on a cell that holds a tower, which shows it
                    // replanned around (3, 0).
                    Assert.False(enemy.Cell != null && enemy.Cell.Tower != null);
                }
                // Reaching the exit costs exactly one life, 50 down to 49, and the enemy is no
                // longer alive.
                Assert.Equal(49, Game.commander.Lives);
                Assert.False(enemy.Alive);
                Game.GamePhase = CGame.EGamePhase.building;
            });
        }

        [Fact]
        public void TowerFiresAtTheClosestEnemyInRangeAndProjectilesHomeIn()
        {
            Start();
            my.Run(() =>
            {
                Game.GamePhase = CGame.EGamePhase.defending;
                CTower lancer = Game.buildableTowers[2].Create(Game.map[10, 10]);
                // An enemy 6 cells away draws no shot, so it lies outside the Lancer's range.
                CEnemy far = Enemy("CEnemyAxe1", Game.map[10, 16]);
                lancer.Tick();
                Assert.Empty(Game.projectiles);

                CEnemy near = Enemy("CEnemyAxe1", Game.map[12, 10]);
                // The speed is set to 1 so that the slow effect can be checked against a known
                // value.
                near.currentSpeed = 1;
                lancer.Tick();
                // With both enemies present, the single projectile goes to the one 2 cells away.
                CProjectile projectile = Assert.Single(Game.projectiles);
                Assert.Same(near, projectile.Target);
                Assert.True(my.IO.sound_attack.IsPlaying);

                float hp = near.hp;
                // Up to 100 projectile ticks, stopping as soon as the projectile leaves the list
                // on impact.
                for (int i = 0; i < 100 && Game.projectiles.Contains(projectile); i++) projectile.Tick();
                Assert.DoesNotContain(projectile, Game.projectiles);
                Assert.Equal(Math.Max(0, 1 - lancer.projectileSlowEffect), near.currentSpeed, 4);
                // A lance against axe armour is blocked: the damage is divided by 1.75.
                Assert.Equal(hp - lancer.projectileDamage / 1.75f, near.hp, 4);
                // The farther enemy is left at full health.
                Assert.Equal(far.maximumHP, far.hp);
                Game.GamePhase = CGame.EGamePhase.building;
            });
        }

        [Fact]
        public void DamageFollowsTheWeaponTriangleAndAKillPays()
        {
            Start();
            my.Run(() =>
            {
                CCell cell = Game.map[5, 5];
                // Sword beats axe, axe beats lance, lance beats sword; no armour takes plain damage.
                var cases = new[]
                {
                    ("CEnemyAxe3", (int)CGame.DamageTypes.Sword, 2f), ("CEnemyLance3", (int)CGame.DamageTypes.Axe, 2f),
                    ("CEnemySword3", (int)CGame.DamageTypes.Lance, 2f), ("CEnemyAxe3", (int)CGame.DamageTypes.Lance, 1 / 1.75f),
                    ("CEnemyLance3", (int)CGame.DamageTypes.Sword, 1 / 1.75f), ("CEnemySword3", (int)CGame.DamageTypes.Axe, 1 / 1.75f),
                    ("CEnemyAxe3", (int)CGame.DamageTypes.Axe, 1f), ("CEnemyNoWeapon4", (int)CGame.DamageTypes.Sword, 1f),
                };
                // Each case uses a fresh enemy and deals 4 damage. For example, a lance hitting
                // axe armour leaves maximumHP - 4 / 1.75, about 2.29 below full.
                foreach (var (name, damageType, factor) in cases)
                {
                    CEnemy enemy = Enemy(name, cell);
                    enemy.Damage(4, damageType);
                    Assert.Equal(enemy.maximumHP - 4 * factor, enemy.hp, 4);
                }

                // A lance against a sword enemy counts double, so 1000 damage kills it. The kill
                // removes it from Game.enemies and adds its own money and score rewards.
                CEnemy victim = Enemy("CEnemySword3", cell);
                int money = Game.commander.money, score = Game.commander.score;
                victim.Damage(1000, (int)CGame.DamageTypes.Lance);
                Assert.False(victim.Alive);
                Assert.DoesNotContain(victim, Game.enemies);
                Assert.Equal(money + victim.moneyReward, Game.commander.money);
                Assert.Equal(score + victim.scoreReward, Game.commander.score);
                // Empties Game.enemies before the test ends, since the game carries on into the
                // next test.
                Game.enemies.Clear();
            });
        }

        [Fact]
        public void G5_LosingShowsTheLoseScreenAndAFreshClickRestarts()
        {
            Start();
            my.Run(() =>
            {
                // Wave 1 is started directly, and a wall is created at (4, 4) so the restart can
                // be seen to clear it.
                Game.NextWave();
                Game.commander.money = 3;
                Game.buildableTowers[0].Create(Game.map[4, 4]);
                // Lives dropping to 0 switches the phase to lost at once.
                Game.commander.Lives -= 50;
                Assert.Equal(CGame.EGamePhase.lost, Game.GamePhase);
                Assert.Equal(0, Game.commander.Lives);
            });
            // The lose screen is only there after a frame has been drawn; its middle pixel is then
            // checked.
            my.Frames(1);
            my.Run(() =>
            {
                AssertColor(new Color(150, 20, 20), my.Pixel(512, 384));
                Assert.True(my.IO.music_lose.IsPlaying);
            });

            // The restart click is read from the real mouse, not from the fixture's input set, so
            // xdotool presses the button inside the window. The button is held over three frames
            // before it is released.
            GameFixture.XInput("search --name \"Tower Defense\" mousemove --window %1 300 300 mousemove_relative 1 1 mousedown 1");
            my.Frames(3);
            GameFixture.XInput("mouseup 1");
            my.Run(() =>
            {
                // The restart brings back the opening state: building phase, 50 lives, 500 money,
                // wave 0, and no towers.
                Assert.Equal(CGame.EGamePhase.building, Game.GamePhase);
                Assert.Equal(50, Game.commander.Lives);
                Assert.Equal(500, Game.commander.money);
                Assert.Equal(0, Game.CurrentWaveIndex);
                Assert.Null(Game.map[4, 4].Tower);
                Assert.Empty(Game.towers);
            });
        }

        [Fact]
        public void G5_PassingTheLastWaveShowsTheWinScreen()
        {
            Start();
            my.Run(() =>
            {
                // Calling NextWave for waves 1 up to Length - 1 leaves index 20, so waves.Length
                // is 21. One more call sets the phase to won and keeps the index at 20.
                for (int wave = 1; wave < Game.waves.Length; wave++) Game.NextWave();
                Assert.Equal(20, Game.CurrentWaveIndex);
                Assert.Equal(CGame.EGamePhase.building, Game.GamePhase);
                Game.NextWave();
                Assert.Equal(CGame.EGamePhase.won, Game.GamePhase);
                Assert.Equal(20, Game.CurrentWaveIndex);
            });
            my.Frames(1);
            my.Run(() =>
            {
                AssertColor(new Color(40, 180, 80), my.Pixel(512, 384));
                Assert.True(my.IO.music_win.IsPlaying);
            });
        }

        [Fact]
        public void TheEnduranceWaveScoresOverTimeAndEndsInAWin()
        {
            Start();
            my.Run(() =>
            {
                // On the last wave, 80 defending ticks yield a score of 2, and losing every life
                // then counts as a win.
                for (int wave = 1; wave < Game.waves.Length; wave++) Game.NextWave();
                Game.GamePhase = CGame.EGamePhase.defending;
                for (int tick = 0; tick < 80; tick++) Game.Tick();
                Assert.Equal(2, Game.commander.score);
                Game.commander.Lives = 0;
                Assert.Equal(CGame.EGamePhase.won, Game.GamePhase);

                // The same ticks on wave 0 yield no score, and running out of lives loses there.
                // The last Restart leaves the game at wave 0 for the next test.
                Game.Restart();
                Game.GamePhase = CGame.EGamePhase.defending;
                for (int tick = 0; tick < 80; tick++) Game.Tick();
                Assert.Equal(0, Game.commander.score);
                Game.commander.Lives = 0;
                Assert.Equal(CGame.EGamePhase.lost, Game.GamePhase);
                Game.Restart();
            });
        }

        [Fact]
        public void G6_EscapeTogglesFullScreen()
        {
            Start();
            bool fullScreen = false;
            my.Run(() => fullScreen = my.IO.graphicsDeviceManager.IsFullScreen);
            // The first Escape must flip the starting full-screen state and the second must
            // restore it. Each press is held over three frames, and one more frame follows the
            // release.
            foreach (bool expected in new[] { !fullScreen, fullScreen })
            {
                GameFixture.XInput("search --name \"Tower Defense\" windowfocus %1 keydown Escape");
                my.Frames(3);
                GameFixture.XInput("keyup Escape");
                my.Frames(1);
                my.Run(() => Assert.Equal(expected, my.IO.graphicsDeviceManager.IsFullScreen));
            }
        }
    }
}
