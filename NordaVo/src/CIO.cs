/*
 * Runs a tower-defense front end on top of a game base class. Each tick it reads keyboard and
 * mouse, picks background music from the game phase, and turns clicks into building, selecting,
 * upgrading, selling or starting a wave. It then advances the shared game state and two
 * sprite-animation timers. Each render draws the map, enemies and projectiles, the build bar and
 * buttons, tooltips, status text and a win or lose panel. Selection lives in two fields, a
 * build-bar index and a built-tower cell, both -1 when empty; ticking and rendering both use the
 * buttons, layout rectangles and font that LoadContent creates.
 */
using System.Collections.Generic;
using Alneren.XNA;
using Alneren.XNA.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using static NordaVo.CGame;
namespace NordaVo
{
    /// <summary>
    /// Window subclass holding all interface state; the map, money, waves, enemies and projectiles
    /// are reached through the static instance imported from NordaVo.CGame.
    /// </summary>
    public class CIO : Alneren.XNA.CGame
    {

        #region Variables

        #region Private

        /// <summary>
        /// Index into instance.buildableTowers of the tower type chosen for placing, or -1 when
        /// none; a map click builds only while this is 0 or more.
        /// </summary>
        private int mySelectedBuildTowerIndex = -1;
        /// <summary>
        /// Map cell of the built tower chosen for upgrade or sale; (-1, -1) means nothing is
        /// selected.
        /// </summary>
        private Point mySelectedBuiltTower = new Point(-1, -1);

        protected SpriteFont myArial10;

        /// <summary>
        /// Screen regions set from the viewport in LoadContent: the build bar on the right edge,
        /// the status bar along the bottom, and the full screen used to clamp tooltips and centre
        /// end panels.
        /// </summary>
        protected Rectangle myBuildBar;
        protected Rectangle myBottomBar;
        protected Rectangle myFullScreen;

        /// <summary>
        /// Clickable controls; the level-up, class-up and destroy buttons start disabled and are
        /// switched each tick from the selected tower's available upgrades.
        /// </summary>
        protected CSimpleButton myNextWaveButton;
        protected CSimpleButton myLevelUpButton;
        protected CSimpleButton myClassUpButton;
        protected CSimpleButton myDestroyButton;
        protected Texture2D myWinScreen;
        protected Texture2D myLoseScreen;

        #endregion

        #region Public

        public Texture2D backgroundTexture;

        /// <summary>
        /// Drawing options: whether grid lines appear at all, whether they go over or under the
        /// cells, and the text, border and grid colours.
        /// </summary>
        public bool drawGridLines = true;
        public Color textColor = Color.White;
        public Color textBorderColor = Color.Black;
        public Color gridLineColor = Color.White;
        public CInputs inputs;
        public bool gridLinesOnTop = true;
        public Color backgroundColor = Color.Black;

        /// <summary>
        /// XACT audio objects; an XACT cue that has played cannot be started again, so each sound
        /// field is refilled with a fresh GetCue before every Play.
        /// </summary>
        public AudioEngine engine;
        public WaveBank wavebank;
        public SoundBank soundbank;
        public Cue sound_block;
        public Cue sound_enemyDeath;
        public Cue sound_levelUp;
        public Cue sound_classUp;
        public Cue sound_loseLife;
        public Cue sound_hit;
        public Cue sound_select;
        public Cue sound_unselect;
        public Cue sound_phaseChange;
        public Cue sound_attack;
        public Cue sound_destroyTower;
        public Cue sound_error;
        public Cue music_building;
        public Cue music_defending;
        public Cue music_win;
        public Cue music_lose;

        /// <summary>
        /// Timer for a looping animation stepped by a fixed 0.01 per tick; when the elapsed sum
        /// passes globalTimePerFrame, globalCurrentFrame advances and wraps at globalFrameCount.
        /// </summary>
        public int globalFrameCount;
        public float globalTimePerFrame;
        public float globalTotalElapsed;
        public int globalCurrentFrame;
        public int globalFramesPerSecond;

        /// <summary>
        /// Same timing for the selected tower's animation; its frame is copied into that tower's
        /// currentFrame and advances only while a tower is selected.
        /// </summary>
        public int selectedFrameCount;
        public float selectedTimePerFrame;
        public float selectedTotalElapsed;
        public int selectedCurrentFrame;
        public int selectedFramesPerSecond;

        #endregion

        /// <summary>
        /// Selling a tower refunds its cost divided by this value, using integer division.
        /// </summary>
        private int refundDivisor;
        /// <summary>
        /// Keyboard snapshots from this tick and the previous one, used so Escape reacts once per
        /// change of keyboard state.
        /// </summary>
        private KeyboardState keyboardStateCurrent;
        private KeyboardState keyboardStatePrevious;

        #endregion Variables

        #region Methods

        #region Constructors

        /// <summary>
        /// Sets up the window, the input reader, animation timing and audio; the sound bank must
        /// exist before any cue is fetched, and the four music cues are fetched here so StopMusic
        /// and the music checks can read IsPlaying from the first tick.
        /// </summary>
        public CIO()
        {
            Window.Title = "Tower Defense";

            // Requests a 1024 by 768 back buffer; LoadContent sizes the bars and buttons from the
            // resulting viewport.
            graphicsDeviceManager.PreferredBackBufferWidth = 1024;
            graphicsDeviceManager.PreferredBackBufferHeight = 768;
            graphicsDeviceManager.ApplyChanges();

            IsMouseVisible = true;

            inputs = new CInputs(this);

            refundDivisor = 2;

            // Fifteen frames per second gives a frame time of 1/15, about 0.0667, so with 0.01
            // added per tick the frame advances roughly every six or seven ticks, over a cycle of
            // 10 frames.
            globalFramesPerSecond = 15;
            globalTimePerFrame = 1.0f / globalFramesPerSecond;
            globalFrameCount = 10;
            globalCurrentFrame = 0;

            // The selected-tower animation uses the same 1/15 frame time but cycles through 8
            // frames.
            selectedFramesPerSecond = 15;
            selectedTimePerFrame = 1.0f / selectedFramesPerSecond;
            selectedFrameCount = 8;
            selectedCurrentFrame = 0;
            
            // The engine settings, wave bank and sound bank load in this order, since the banks
            // are built against the engine.
            engine = new AudioEngine("Content\\SoundEffects\\Audio.xgs");
            wavebank = new WaveBank(engine, "Content\\SoundEffects\\Wave Bank.xwb");
            soundbank = new SoundBank(engine, "Content\\SoundEffects\\Sound Bank.xsb");

            music_win = soundbank.GetCue("MusicWin");
            music_lose = soundbank.GetCue("MusicLose");
            music_defending = soundbank.GetCue("MusicDefending");
            music_building = soundbank.GetCue("MusicBuilding");

        }

        #endregion

        #region Helper

        /// <summary>
        /// Restores the selected tower's offset and resets its frame to -1 if it still exists,
        /// plays the unselect cue only when something was selected, clears the cell to (-1, -1) and
        /// disables the three tower buttons; OnRender relies on those disabled buttons before it
        /// reads the selected cell.
        /// </summary>
        public void UnselectBuiltTower()
        {
            if (instance.map.InBounds(mySelectedBuiltTower.X, mySelectedBuiltTower.Y) && instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower != null)
            {
                instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower.verticalOffset = 0;
                instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower.currentFrame = -1;
            }

            // Both coordinates are -1 only when nothing was selected, so calling this with no
            // selection makes no sound.
            if (mySelectedBuiltTower.X != -1 && mySelectedBuiltTower.Y != -1)
            {
                sound_unselect = soundbank.GetCue("Unselect");
                sound_unselect.Play();
            }

            mySelectedBuiltTower.X = -1;
            mySelectedBuiltTower.Y = -1;

            myLevelUpButton.enabled = false;
            myClassUpButton.enabled = false;
            myDestroyButton.enabled = false;
        }

        /// <summary>
        /// Clears only the build choice, with no sound and no button changes.
        /// </summary>
        public void UnselectBuildTower()
        {
            mySelectedBuildTowerIndex = -1;
        }

        /// <summary>
        /// Stops every music cue that is playing, without fading, so the next track starts alone.
        /// </summary>
        public void StopMusic()
        {
            if(music_building.IsPlaying)
            {
                music_building.Stop(AudioStopOptions.Immediate);
            }
            if (music_defending.IsPlaying)
            {
                music_defending.Stop(AudioStopOptions.Immediate);
            }
            if (music_win.IsPlaying)
            {
                music_win.Stop(AudioStopOptions.Immediate);
            }
            if (music_lose.IsPlaying)
            {
                music_lose.Stop(AudioStopOptions.Immediate);
            }
        }

        #endregion Helper

        #region Initial

        /// <summary>
        /// Runs one update step in a fixed order: the Escape toggle, the music choice, then
        /// selection checks and click handling while the game is neither won nor lost, then
        /// instance.Tick and the animation timers, which run in every phase.
        /// </summary>
        protected override void OnTick()
        {
            base.OnTick();

            //toggle full screen mode
            keyboardStatePrevious = keyboardStateCurrent;
            keyboardStateCurrent = Keyboard.GetState();

            // Holding Escape leaves the keyboard state unchanged between ticks, so the screen
            // toggles once per press rather than on every tick.
            if(keyboardStateCurrent.IsKeyDown(Keys.Escape) && keyboardStatePrevious != Keyboard.GetState())
            {
                graphicsDeviceManager.ToggleFullScreen();
            }

            #region Music Logic

            // The music checks form one else-if chain, so at most one track is restarted per tick,
            // and a track that ends is restarted with a new cue because IsPlaying turns false.
            // Building and defending music are skipped on the last wave index so the final branch
            // plays the win track; with 5 waves, reaching index 4 switches to win music even while
            // building.
            if (instance.GamePhase == CGame.EGamePhase.building && music_building.IsPlaying == false
                && instance.CurrentWaveIndex != instance.waves.Length - 1)
            {
                // Every other track is stopped first so only the new one plays.
                StopMusic();

                music_building = soundbank.GetCue("MusicBuilding");
                music_building.Play();
            }
            else if (instance.GamePhase == CGame.EGamePhase.defending && music_defending.IsPlaying == false
                && instance.CurrentWaveIndex != instance.waves.Length - 1)
            {
                StopMusic();

                music_defending = soundbank.GetCue("MusicDefending");
                music_defending.Play();
            }
            else if (instance.GamePhase == CGame.EGamePhase.lost && music_lose.IsPlaying == false)
            {
                StopMusic();

                music_lose = soundbank.GetCue("MusicLose");
                music_lose.Play();
            }
            else if ((instance.GamePhase == CGame.EGamePhase.won && music_win.IsPlaying == false)
                || (instance.CurrentWaveIndex == instance.waves.Length - 1 && music_win.IsPlaying == false))
            {
                StopMusic();

                music_win = soundbank.GetCue("MusicWin");
                music_win.Play();
            }

            #endregion

            // Selection checks and click handling are skipped once the game is won or lost; music,
            // game ticks and animation continue.
            if (instance.GamePhase != CGame.EGamePhase.won && instance.GamePhase != CGame.EGamePhase.lost)
            {
                // Rechecks the selection each tick. If the cell no longer holds a tower, the
                // selection is dropped. Otherwise the upgrade buttons follow whether the current
                // tower has upgrade1 or upgrade2, which also refreshes them right after an upgrade
                // replaces the tower.
                if (instance.map.InBounds(mySelectedBuiltTower.X, mySelectedBuiltTower.Y))
                {
                    if (instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower == null)
                    {
                        UnselectBuiltTower();
                    }
                    else
                    {
                        myLevelUpButton.enabled = instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower.upgrade1 != null;
                        myClassUpButton.enabled = instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower.upgrade2 != null;
                        myDestroyButton.enabled = true;
                    }
                }

                // A new wave is offered only in the building phase and after every enemy is gone.
                myNextWaveButton.enabled = instance.GamePhase == CGame.EGamePhase.building && instance.enemies.Count == 0;

                // Clicks are tested in priority order: next wave, destroy, level up, class up,
                // then the map or build bar. The three tower buttons also require enabled, so a
                // disabled button passes the click on to the later branches.
                if (inputs.mouseStates.WasLeftButtonClicked)
                {
                    if (myNextWaveButton.Contains(inputs.mouseStates.PointPosition))
                    {
                        // Starting a wave drops both selections before switching the phase to
                        // defending.
                        if (instance.GamePhase == CGame.EGamePhase.building)
                        {
                            sound_phaseChange = soundbank.GetCue("PhaseChange");
                            sound_phaseChange.Play();

                            UnselectBuiltTower();
                            UnselectBuildTower();

                            instance.GamePhase = CGame.EGamePhase.defending;
                        }
                    }
                    else if (myDestroyButton.enabled && myDestroyButton.Contains(inputs.mouseStates.PointPosition))
                    {
                        // Selling refunds cost divided by refundDivisor with integer division;
                        // with refundDivisor set to 2, a tower costing 75 returns 37. This runs
                        // before Dispose because the tower is still read here.
                        instance.commander.money += instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower.cost / refundDivisor;

                        // Selection is reset by hand below rather than through UnselectBuiltTower,
                        // so only the destroy sound is heard and not the unselect cue as well.
                        CCell currentCell = instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y];
                        currentCell.Tower.Dispose();
                        sound_destroyTower = soundbank.GetCue("DestroyTower");
                        sound_destroyTower.Play();

                        mySelectedBuiltTower.X = -1;
                        mySelectedBuiltTower.Y = -1;

                        myLevelUpButton.enabled = false;
                        myClassUpButton.enabled = false;
                        myDestroyButton.enabled = false;
                    }
                    else if (myLevelUpButton.enabled && myLevelUpButton.Contains(inputs.mouseStates.PointPosition))
                    {
                        // Level up keeps the upgrade1 prototype, disposes the current tower, then
                        // calls the prototype type's constructor at index 1 with the cell as its
                        // single argument to build the new tower there. The cost is charged from
                        // the prototype afterwards, and the selection stays on the same cell.
                        CCell currentCell = instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y];

                        // With 100 money and an upgrade costing 120, this test fails and the error
                        // cue plays; money is taken only when it covers the full cost.
                        if (instance.commander.money >= currentCell.Tower.upgrade1.cost)
                        {

                            sound_levelUp = soundbank.GetCue("LevelUp");
                            sound_levelUp.Play();
                            CTower upgradeTower = currentCell.Tower.upgrade1;
                            currentCell.Tower.Dispose();
                            upgradeTower.GetType().GetConstructors()[1].Invoke(new object[] { currentCell });

                            instance.commander.money -= upgradeTower.cost;
                        }
                        else
                        {
                            sound_error = soundbank.GetCue("Error");
                            sound_error.Play();
                        }
                    }
                    else if (myClassUpButton.enabled && myClassUpButton.Contains(inputs.mouseStates.PointPosition))
                    {
                        // Class up follows the same replace-and-charge path using upgrade2 and its
                        // own sound.
                        CCell currentCell = instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y];

                        if (instance.commander.money >= currentCell.Tower.upgrade2.cost)
                        {

                            sound_classUp = soundbank.GetCue("ClassUp");
                            sound_classUp.Play();
                            CTower upgradeTower = currentCell.Tower.upgrade2;
                            currentCell.Tower.Dispose();
                            upgradeTower.GetType().GetConstructors()[1].Invoke(new object[] { currentCell });

                            instance.commander.money -= upgradeTower.cost;
                        }
                        else
                        {
                            sound_error = soundbank.GetCue("Error");
                            sound_error.Play();
                        }
                    }
                    else
                    {
                        // Pixel position divided by cell size and truncated gives the cell index;
                        // with a cellSize of 32, a click at x 100, y 70 maps to cell (3, 2).
                        int mouseIndexX = (int)(inputs.mouseStates.current.X / instance.cellSize);
                        int mouseIndexY = (int)(inputs.mouseStates.current.Y / instance.cellSize);

                        if (instance.map.InBounds(mouseIndexX, mouseIndexY))
                        {
                            if (instance.map[mouseIndexX, mouseIndexY].Tower != null)
                            {
                                // Clicking any tower selects it, dropping the build choice and the
                                // previous selection first.
                                UnselectBuildTower();
                                UnselectBuiltTower();
                                // UnselectBuiltTower may have just started the unselect cue for
                                // the previous tower; disposing it leaves only the select sound.
                                if (sound_unselect != null)
                                {
                                    sound_unselect.Dispose();
                                }
                                
                                
                                sound_select = soundbank.GetCue("Select");
                                sound_select.Play();

                                mySelectedBuiltTower.X = mouseIndexX;
                                mySelectedBuiltTower.Y = mouseIndexY;
                                UnselectBuildTower();

                                // The raised offset and 8-frame count mark the tower as selected.
                                // The counters reset because selectedTotalElapsed keeps growing
                                // while nothing is selected, which would otherwise make the first
                                // frame change at once.
                                instance.map[mouseIndexX, mouseIndexY].Tower.verticalOffset = 1;
                                instance.map[mouseIndexX, mouseIndexY].Tower.frameCount = 8;
                                selectedCurrentFrame = 0;
                                selectedTotalElapsed = 0f;
                            }
                            else if (mySelectedBuildTowerIndex >= 0)
                            {
                                // The cell is already known to be empty here; money and
                                // instance.CellBuildable must also pass before anything is placed.
                                if (instance.map[mouseIndexX, mouseIndexY].Tower == null
                                    && instance.commander.money >= instance.buildableTowers[mySelectedBuildTowerIndex].cost
                                    && instance.CellBuildable(instance.map[mouseIndexX, mouseIndexY]))
                                {
                                    // The tower is placed before the path check so the check sees
                                    // it. If any start can no longer reach an exit, the tower is
                                    // disposed again and nothing is charged, so a blocking
                                    // placement never costs money.
                                    instance.buildableTowers[mySelectedBuildTowerIndex].Create(instance.map[mouseIndexX, mouseIndexY]);
                                    if (instance.AllStartsCanReachExits())
                                    {
                                        instance.commander.money -= instance.buildableTowers[mySelectedBuildTowerIndex].cost;
                                        
                                    }
                                    else
                                    {
                                        instance.map[mouseIndexX, mouseIndexY].Tower.Dispose();
                                        sound_error = soundbank.GetCue("Error");
                                        sound_error.Play();
                                    }
                                }
                                else
                                {
                                    sound_error = soundbank.GetCue("Error");
                                    sound_error.Play();
                                }
                            }
                        }
                        else
                        {
                            // A click off the map clears both selections, then hit-tests the
                            // build-bar buttons with the same rectangles OnRender draws; the first
                            // match becomes the build choice and the loop stops.
                            UnselectBuildTower();
                            UnselectBuiltTower();

                            for (int i = 0; i < instance.buildableTowers.Count; i++)
                            {
                                if (TowerButtonRectangle(i).Contains(inputs.mouseStates.PointPosition))
                                {
                                    if (sound_unselect != null)
                                    {
                                        sound_unselect.Dispose();
                                    }
                                    sound_select = soundbank.GetCue("Select");
                                    sound_select.Play();
                                    mySelectedBuildTowerIndex = i;
                                    UnselectBuiltTower();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Game state advances on every tick, in every phase including won and lost.
            instance.Tick();
            // Elapsed time grows by a fixed 0.01 per tick rather than real frame time, so
            // animation speed follows the tick rate; subtracting one frame time keeps the leftover
            // for the next frame, and the modulo keeps the frame in 0 to 9.
            globalTotalElapsed += 0.01f;
            if (globalTotalElapsed > globalTimePerFrame)
            {
                globalCurrentFrame++;
                globalCurrentFrame %= globalFrameCount;

                globalTotalElapsed -= globalTimePerFrame;
            }

            selectedTotalElapsed += 0.01f;
            // Advances only while a selected tower exists, and writes the new frame straight into
            // that tower so its sprite cycles through the 8 frames.
            if (selectedTotalElapsed > selectedTimePerFrame && instance.map.InBounds(mySelectedBuiltTower.X, mySelectedBuiltTower.Y) &&
                instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower != null)
            {
                selectedCurrentFrame++;
                selectedCurrentFrame %= selectedFrameCount;

                selectedTotalElapsed -= selectedTimePerFrame;
                instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y].Tower.currentFrame = selectedCurrentFrame;
            }
        }

        #endregion

        #region Draw

        #region Helper

        /// <summary>
        /// Expects a begun sprite batch and returns it begun again, so the caller's End still pairs
        /// up. The batch is ended around the grid lines because DrawLineList is called outside it,
        /// and the lines land under or over the cells and markers according to gridLinesOnTop.
        /// Enemies and projectiles are always drawn last, above the grid.
        /// </summary>
        protected virtual void DrawWorld(SpriteBatch begunSpriteBatch)
        {
            begunSpriteBatch.End();

            #region Grid Lines On Bottom

            if (!gridLinesOnTop)
            {
                DrawGridLines(begunSpriteBatch);
            }

            #endregion

            begunSpriteBatch.Begin();

            DrawCells(begunSpriteBatch);
            DrawStartPoints(begunSpriteBatch);
            DrawEndPoints(begunSpriteBatch);

            begunSpriteBatch.End();

            #region Grid Lines On Top

            if (gridLinesOnTop)
            {
                DrawGridLines(begunSpriteBatch);
            }

            #endregion

            begunSpriteBatch.Begin();

            DrawEnemies(begunSpriteBatch);
            DrawProjectiles(begunSpriteBatch);
        }

        /// <summary>
        /// Every cell renders itself, column by column; this layer sits under the markers, enemies
        /// and projectiles.
        /// </summary>
        protected virtual void DrawCells(SpriteBatch begunSpriteBatch)
        {
            for (int x = 0; x < instance.map.Width; x++)
            {
                for (int y = 0; y < instance.map.Height; y++)
                {
                    instance.map[x, y].Render(begunSpriteBatch);
                }
            }
        }

        protected virtual void DrawStartPoints(SpriteBatch begunSpriteBatch)
        {
            for (int i = 0; i < instance.startCells.Count; i++)
            {
                // Start markers use the texture at its own size, placed at each start cell's
                // top-left corner without tinting.
                begunSpriteBatch.Draw(instance.startCellTexture, instance.startCells[i].TopLeftPosition, Color.White);
            }
        }

        protected virtual void DrawEndPoints(SpriteBatch begunSpriteBatch)
        {
            for (int i = 0; i < instance.exitCells.Count; i++)
            {
                begunSpriteBatch.Draw(instance.exitCellTexture, instance.exitCells[i].TopLeftPosition, Color.White);
            }
        }

        protected virtual void DrawEnemies(SpriteBatch begunSpriteBatch)
        {
            for (int i = 0; i < instance.enemies.Count; i++)
            {
                instance.enemies[i].Render(begunSpriteBatch);
            }
        }

        protected virtual void DrawProjectiles(SpriteBatch begunSpriteBatch)
        {
            for (int i = 0; i < instance.projectiles.Count; i++)
            {
                instance.projectiles[i].Render(begunSpriteBatch);
            }
        }

        protected virtual void DrawBackground(SpriteBatch begunSpriteBatch)
        {
            begunSpriteBatch.Draw(backgroundTexture, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Builds Width + 1 vertical and Height + 1 horizontal lines so the outer border is closed;
        /// a 20 by 15 map gives 21 + 16 = 37 lines, each one pixel wide.
        /// </summary>
        protected virtual void DrawGridLines(SpriteBatch begunSpriteBatch)
        {
            List<CLine> lineList = new List<CLine>();

            if (drawGridLines)
            {
                for (int i = 0; i < instance.map.Width + 1; i++)
                {
                    lineList.Add(new CLine(new Vector2(i * instance.cellSize, 0),
                        new Vector2(i * instance.cellSize, instance.map.Height * instance.cellSize)));
                }
                for (int i = 0; i < instance.map.Height + 1; i++)
                {
                    lineList.Add(new CLine(new Vector2(0, i * instance.cellSize),
                        new Vector2(instance.map.Width * instance.cellSize, i * instance.cellSize)));
                }
            }


            HelperDrawing.DrawLineList(lineList, 1, gridLineColor);

            lineList.Clear();
        }

        #endregion

        /// <summary>
        /// Draw order is: clear, background and world in one batch, the build-bar heading, the
        /// tower and control buttons, then selection outlines, tooltips, status text and the end
        /// panel on top.
        /// </summary>
        protected override void OnRender()
        {
            base.OnRender();

            GraphicsDevice.Clear(backgroundColor);

            HelperDrawing.spriteBatch.Begin();

            if (backgroundTexture != null)
            {
                DrawBackground(HelperDrawing.spriteBatch);
            }

            DrawWorld(HelperDrawing.spriteBatch);

            HelperDrawing.spriteBatch.End();

            // The heading is drawn between batches through HelperDrawing, which is why the batch
            // above is ended first.
            HelperDrawing.DrawArial("Towers:", new Vector2(myBuildBar.Left, 0), 16, Color.White, EHorizontalTextAlignment.left);

            HelperDrawing.spriteBatch.Begin();

            for (int i = 0; i < instance.buildableTowers.Count; i++)
            {
                HelperDrawing.spriteBatch.Draw(instance.buildableTowers[i].buildableTexture, TowerButtonRectangle(i), Color.White);
            }
            myNextWaveButton.Render(HelperDrawing.spriteBatch);
            myLevelUpButton.Render(HelperDrawing.spriteBatch);
            myClassUpButton.Render(HelperDrawing.spriteBatch);
            myDestroyButton.Render(HelperDrawing.spriteBatch);

            HelperDrawing.spriteBatch.End();


            // A 2-pixel outline marks the chosen build button.
            if (mySelectedBuildTowerIndex >= 0)
            {
                HelperDrawing.DrawRectangle(TowerButtonRectangle(mySelectedBuildTowerIndex), 2, Color.White);
            }

            // An enabled tower button means a tower cell is selected, because every path that
            // clears the selection also disables all three buttons; only under that rule does
            // indexing the map with the selected cell stay within it.
            if (myLevelUpButton.enabled || myDestroyButton.enabled || myClassUpButton.enabled)
            {
                CCell currentCell = instance.map[mySelectedBuiltTower.X, mySelectedBuiltTower.Y];
                // The hover box is a fixed 32 by 32 square at the cell's top-left; the tower's
                // stats show centred under it while the mouse is inside.
                Rectangle currentTowerMouseRectangle = new Rectangle((int)currentCell.TopLeftPosition.X, (int)currentCell.TopLeftPosition.Y,
                    32, 32);
                // Upgrade tooltips are anchored to a 32 by 32 box at the mouse pointer, so they
                // follow it; the class-up text is shifted 50 pixels left.
                Rectangle mouseButtonRectangle = new Rectangle((int)inputs.mouseStates.Vector2Position.X,
                    (int)inputs.mouseStates.Vector2Position.Y, 32, 32);
                HelperDrawing.DrawRectangle(currentTowerMouseRectangle, 2, Color.White);

                if (currentCell.Tower != null && currentTowerMouseRectangle.Contains(inputs.mouseStates.PointPosition))
                {
                    HelperDrawing.spriteBatch.Begin();

                    DrawArial10WithBorder(HelperDrawing.spriteBatch,
                        currentCell.Tower.name + "\nStrength: " + currentCell.Tower.projectileDamage + "\nSpeed:   -" + currentCell.Tower.firingRate
                        + "\nRange:    " + currentCell.Tower.range,
                        new Vector2(currentTowerMouseRectangle.Left + currentTowerMouseRectangle.Width / 2, currentTowerMouseRectangle.Bottom), EHorizontalTextAlignment.center,
                        textColor, textBorderColor);

                    HelperDrawing.spriteBatch.End();
                }

                if (currentCell.Tower != null && currentCell.Tower.upgrade1 != null || currentCell.Tower.upgrade2 != null)
                {
                    if (currentCell.Tower.upgrade1 != null && myLevelUpButton.Contains(inputs.mouseStates.PointPosition))
                    {
                        HelperDrawing.spriteBatch.Begin();

                        DrawArial10WithBorder(HelperDrawing.spriteBatch,
                            "Level  Up: " + currentCell.Tower.upgrade1.name + "\nCost: " + currentCell.Tower.upgrade1.cost.ToString(),
                            new Vector2(mouseButtonRectangle.Left + mouseButtonRectangle.Width / 2, mouseButtonRectangle.Bottom), EHorizontalTextAlignment.center,
                            textColor, textBorderColor);

                        HelperDrawing.spriteBatch.End();
                    }
                    if (currentCell.Tower.upgrade2 != null && myClassUpButton.Contains(inputs.mouseStates.PointPosition))
                    {
                        HelperDrawing.spriteBatch.Begin();

                        DrawArial10WithBorder(HelperDrawing.spriteBatch,
                            "Class Up: " + currentCell.Tower.upgrade2.name + "\nCost: " + currentCell.Tower.upgrade2.cost.ToString(),
                            new Vector2(mouseButtonRectangle.Left + mouseButtonRectangle.Width / 2 - 50, mouseButtonRectangle.Bottom), EHorizontalTextAlignment.center,
                            textColor, textBorderColor);

                        HelperDrawing.spriteBatch.End();
                    }
                }
            }

            HelperDrawing.spriteBatch.Begin();

            // Three centred lines fill the bottom bar: stats at its top, the hint a quarter down
            // and the wave description halfway down; with the bar's 64-pixel height these sit 0,
            // 16 and 32 pixels in. The wave number is shown counting from 1.
            DrawArial10WithBorder(HelperDrawing.spriteBatch,
                "Sword > Axe > Lance > Sword",
                new Vector2(myBottomBar.Width / 2, myBottomBar.Top + myBottomBar.Height / 4), EHorizontalTextAlignment.center,
                textColor, textBorderColor);

            DrawArial10WithBorder(HelperDrawing.spriteBatch,
                "Lives: " + instance.commander.Lives +
                "     Wave: " + (instance.CurrentWaveIndex + 1) +
                "     Score: " + instance.commander.score + "     Money: " + instance.commander.money, new Vector2(myBottomBar.Width / 2, myBottomBar.Top), EHorizontalTextAlignment.center,
                textColor, textBorderColor);

            // Reads waves at CurrentWaveIndex, so that index has to stay within the waves array.
            DrawArial10WithBorder(HelperDrawing.spriteBatch, instance.waves[instance.CurrentWaveIndex].description, new Vector2(myBottomBar.Width / 2, myBottomBar.Top + myBottomBar.Height / 2),
                EHorizontalTextAlignment.center, textColor, textBorderColor);

            // For a hovered build button with a non-empty description, the text starts below the
            // button's centre and is pushed back inside the screen if it overflows.
            for (int i = 0; i < instance.buildableTowers.Count; i++)
            {
                Rectangle buildableTowerMouseRectangle = TowerButtonRectangle(i);

                if (TowerButtonRectangle(i).Contains(inputs.mouseStates.PointPosition)
                    && instance.buildableTowers[i].description.Length > 0)
                {
                    Vector2 descriptionDimensions = myArial10.MeasureString(instance.buildableTowers[i].description);

                    Rectangle descriptionRectangle = new Rectangle(buildableTowerMouseRectangle.X + buildableTowerMouseRectangle.Width / 2,
                        buildableTowerMouseRectangle.Y + buildableTowerMouseRectangle.Height,
                        (int)descriptionDimensions.X, (int)descriptionDimensions.Y);

                    // Right and bottom overflow are corrected first and the zero clamps last, so
                    // text larger than the screen sticks to the top-left corner. On a
                    // 1024-pixel-wide screen the build bar starts at 924 and the tooltip at x 974;
                    // a 200-pixel text would end at 1174, so it moves to x 824.
                    if (descriptionRectangle.Right > myFullScreen.Right)
                    {
                        descriptionRectangle.X = myFullScreen.Right - descriptionRectangle.Width;
                    }
                    if (descriptionRectangle.Bottom > myFullScreen.Bottom)
                    {
                        descriptionRectangle.Y = myFullScreen.Bottom - descriptionRectangle.Height;
                    }
                    if (descriptionRectangle.X < 0)
                    {
                        descriptionRectangle.X = 0;
                    }
                    if (descriptionRectangle.Y < 0)
                    {
                        descriptionRectangle.Y = 0;
                    }

                    DrawArial10WithBorder(HelperDrawing.spriteBatch, instance.buildableTowers[i].description,
                        new Vector2(descriptionRectangle.Left, descriptionRectangle.Top), EHorizontalTextAlignment.left,
                        textColor, textBorderColor);
                }
            }

            // The win or lose panel is drawn centred at its own size, last in the batch begun
            // above, so it covers everything else.
            switch (instance.GamePhase)
            {
                case CGame.EGamePhase.won:


                    HelperDrawing.spriteBatch.Draw(myWinScreen, new Rectangle(myFullScreen.Width / 2 - myWinScreen.Width / 2, myFullScreen.Height / 2 - myWinScreen.Height / 2,
                        myWinScreen.Width, myWinScreen.Height), Color.White);

                    break;
                case CGame.EGamePhase.lost:


                    HelperDrawing.spriteBatch.Draw(myLoseScreen, new Rectangle(myFullScreen.Width / 2 - myLoseScreen.Width / 2, myFullScreen.Height / 2 - myLoseScreen.Height / 2, 
                        myLoseScreen.Width, myLoseScreen.Height), Color.White);

                    break;
            }


            HelperDrawing.spriteBatch.End();
        }
        /// <summary>
        /// A cellSize square centred in the build bar and stacked down from y 32, one cellSize per
        /// index; with a cellSize of 32, index 2 starts at y 96. Both drawing and click tests use
        /// it, so they always line up.
        /// </summary>
        private Rectangle TowerButtonRectangle(int index)
        {
            return new Rectangle((int)(myBuildBar.Left + myBuildBar.Width / 2 - instance.cellSize / 2),
                (int)(32 + index * instance.cellSize), (int)instance.cellSize, (int)instance.cellSize);
        }

        /// <summary>
        /// Centre alignment shifts the text left by half its measured width in whole pixels, right
        /// alignment by the full width; an 81-pixel line centred at x 400 starts at 360.
        /// </summary>
        protected void DrawArial10(SpriteBatch begunSpriteBatch, string text, Vector2 position, EHorizontalTextAlignment alignment, Color color)
        {
            switch (alignment)
            {
                case EHorizontalTextAlignment.left:
                    {
                        begunSpriteBatch.DrawString(myArial10, text, position, color);
                        break;
                    }
                case EHorizontalTextAlignment.center:
                    {
                        Vector2 textDimensions = myArial10.MeasureString(text);
                        begunSpriteBatch.DrawString(myArial10, text, position - new Vector2((int)textDimensions.X / 2, 0), color);

                        break;
                    }
                case EHorizontalTextAlignment.right:
                    {
                        Vector2 textDimensions = myArial10.MeasureString(text);
                        begunSpriteBatch.DrawString(myArial10, text, position - new Vector2((int)textDimensions.X, 0), color);

                        break;
                    }
            }
        }
        /// <summary>
        /// Draws two border-colour copies offset one pixel up-left and down-right, then the main
        /// text on top, giving a diagonal edge rather than a full outline; it makes three draws per
        /// string inside the caller's begun batch.
        /// </summary>
        protected void DrawArial10WithBorder(SpriteBatch begunSpriteBatch, string text, Vector2 position, EHorizontalTextAlignment alignment, Color color, Color borderColor)
        {
            DrawArial10(begunSpriteBatch, text, position - Vector2.One, alignment, borderColor);
            DrawArial10(begunSpriteBatch, text, position + Vector2.One, alignment, borderColor);
            DrawArial10(begunSpriteBatch, text, position, alignment, color);
        }
        #endregion Draw

        #region Load

        /// <summary>
        /// HelperDrawing is initialised before anything draws through it, and instance.Initialize
        /// runs before the buttons load their textures through instance. The bars come from the
        /// viewport: at 1024 by 768 the build bar spans x 924 to 1024 and the bottom bar y 704 to
        /// 768.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();

            HelperDrawing.Initialize(this);

            myArial10 = Content.Load<SpriteFont>("Arial10");

            instance.Initialize();

            myBuildBar = new Rectangle(GraphicsDevice.Viewport.Width - 100, 0, 100, GraphicsDevice.Viewport.Height);
            myBottomBar = new Rectangle(0, GraphicsDevice.Viewport.Height - 64, GraphicsDevice.Viewport.Width, 64);
            myFullScreen = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);

            // Buttons are positioned relative to the build bar's bottom-left corner; at 1024 by
            // 768, next wave is at (864, 718), level up at (804, 668), class up at (924, 668) and
            // destroy at (864, 618).
            myNextWaveButton = new CSimpleButton(new Point(myBuildBar.Left - 60, myBuildBar.Bottom - 50), instance.LoadTexture2D("ButtonEndTurn"));
            myLevelUpButton = new CSimpleButton(new Point(myBuildBar.Left - 120, myBuildBar.Bottom - 100), instance.LoadTexture2D("ButtonLevelUp"));
            myLevelUpButton.enabled = false;
            myClassUpButton = new CSimpleButton(new Point(myBuildBar.Left, myBuildBar.Bottom - 100), instance.LoadTexture2D("ButtonClassUp"));
            myClassUpButton.enabled = false;
            myDestroyButton = new CSimpleButton(new Point(myBuildBar.Left - 60, myBuildBar.Bottom - 150), instance.LoadTexture2D("ButtonDisband"));
            myDestroyButton.enabled = false;

            myWinScreen = instance.LoadTexture2D("ScreenWin");
            myLoseScreen = instance.LoadTexture2D("ScreenLose");
        }
        #endregion Load
        #endregion Methods
    }
}
