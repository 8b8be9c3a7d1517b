/*
 * Tests for a game library's core loop, input, drawing, cameras, models, textures, particles,
 * audio cues and file storage. The first test runs this same assembly as a child process: Main
 * starts a core with RecordingIO and RecordingSimulation, which count updates, renders,
 * initialisation and ticks, then prints one line that the test splits and compares. The other
 * window tests share a GameFixture whose Run executes each body against the running game. Drawing
 * tests render into an offscreen target through Render and compare pixels with Near or Any,
 * locating expected points with a camera's Project via At. Input tests send synthetic key and
 * mouse events through GameFixture.XInput and poll for them over several Run calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alneren.XNA;
using Alneren.XNA.Audio;
using Alneren.XNA.Graphics;
using Alneren.XNA.Input;
using Alneren.XNA.IO;
using Alneren.XNA.Organization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Counts the updates and renders of the running core and checks the times it is given;
    /// IsFixedTimeStep is turned off in the constructor.
    /// </summary>
    public class RecordingIO : CBaseIO
    {
        /// <summary>
        /// Counted before base.OnTick runs, so anything the base runs during an update sees that
        /// update's number, 1 for the first.
        /// </summary>
        public int updates;
        public int renders;
        /// <summary>
        /// Starts true and is and-ed in every Draw, so a single mismatch in any frame leaves it
        /// false for the report.
        /// </summary>
        public bool renderTimesMatch = true;

        public RecordingIO()
        {
            IsFixedTimeStep = false;
        }

        protected override void OnTick()
        {
            updates++;
            base.OnTick();
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // Checked after base.Draw has run, so it compares the time the base holds once this
            // draw is done with the time passed to it.
            renderTimesMatch &= LastRenderTime == gameTime;
        }

        protected override void OnRender()
        {
            renders++;
            // Gives each rendered frame defined content; the count above is what the report uses,
            // as renders > 0.
            GraphicsDevice.Clear(Color.Black);
        }
    }

    /// <summary>
    /// Records, as IO update numbers, when the core initialises and ticks it; on its third tick it
    /// tries to start a second core, then exits.
    /// </summary>
    public class RecordingSimulation : CBaseSimulation
    {
        public int initializations;
        public int initializedAtUpdate;
        public bool contentLoadedAtInitialization;
        public List<int> tickedAtUpdates = new List<int>();
        public bool tickTimesMatch = true;
        /// <summary>
        /// Stays null unless creating a second core throws InvalidOperationException; Main prints
        /// its type name.
        /// </summary>
        public Exception secondCore;

        protected override void OnInitialize()
        {
            // Reaches the IO through the static Instance of the same core type, so this only works
            // once that core is running.
            RecordingIO io = CBaseCore<RecordingIO, RecordingSimulation>.Instance.IO;
            initializations++;
            initializedAtUpdate = io.updates;
            // True only if the IO's LoadContent had completed before the simulation was
            // initialised; the expected report has True here.
            contentLoadedAtInitialization = io.LoadContentComplete;
        }

        protected override void OnTick()
        {
            CBaseCore<RecordingIO, RecordingSimulation> core = CBaseCore<RecordingIO, RecordingSimulation>.Instance;
            tickedAtUpdates.Add(core.IO.updates);
            // And-ed each tick, so it reports whether the simulation's GameTime and the IO's
            // LastTickTime were equal on every tick.
            tickTimesMatch &= GameTime == core.IO.LastTickTime;
            // With ticks recorded at updates 2, 3 and 4, the third tick falls in update 4, which
            // is the final update count X1 expects.
            if (tickedAtUpdates.Count == 3)
            {
                try
                {
                    // Starting a core while one runs is expected to throw; only
                    // InvalidOperationException is caught, so any other exception leaves the tick.
                    CBaseCore<RecordingIO, RecordingSimulation>.CreateAndRun(out CBaseCore<RecordingIO, RecordingSimulation> second);
                }
                catch (InvalidOperationException e)
                {
                    secondCore = e;
                }
                // X1 expects the loop to end within this same update, since the IO's update count
                // in the report stays at 4.
                core.Exit();
            }
        }
    }

    /// <summary>
    /// Tests in one xUnit collection are not run in parallel with one another, so these window
    /// tests take turns with the game and its input devices.
    /// </summary>
    [Collection("Window")]
    public class LibraryWindowTests
    {
        /// <summary>
        /// The shared fixture: Run executes an action against the game, Frames lets frames pass,
        /// and IO is the game the tests draw and poll with.
        /// </summary>
        private readonly GameFixture my;

        public LibraryWindowTests(GameFixture fixture)
        {
            my = fixture;
        }

        /// <summary>
        /// A core runs a game of its own, and MonoGame runs one game a process, so the core runs in a process of its
        /// own: this test assembly, started with the argument "core", reports what the core did.
        /// </summary>
        public static void Main(string[] args)
        {
            // The results are read after CreateAndRun returns, once the simulation's Exit has
            // ended the loop.
            CBaseCore<RecordingIO, RecordingSimulation>.CreateAndRun(out CBaseCore<RecordingIO, RecordingSimulation> core);
            RecordingSimulation simulation = core.Simulation;
            // Prints ten space-separated values in the order X1 compares them; booleans print as
            // True or False, and an exception shows only its type name.
            Console.WriteLine(string.Join(" ", simulation.initializations, simulation.initializedAtUpdate, simulation.contentLoadedAtInitialization,
                string.Join(",", simulation.tickedAtUpdates), simulation.tickTimesMatch, simulation.secondCore?.GetType().Name,
                ReferenceEquals(core, CBaseCore<RecordingIO, RecordingSimulation>.Instance), core.IO.updates, core.IO.renders > 0, core.IO.renderTimesMatch));
        }

        [Fact]
        public void X1_CoreCreatesInitialisesAndTicksTheSimulationUntilExit()
        {
            // Runs this test assembly with dotnet so the core gets a process of its own; output
            // must be redirected, which requires UseShellExecute to be false.
            var start = new System.Diagnostics.ProcessStartInfo("dotnet", typeof(LibraryWindowTests).Assembly.Location + " core")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                // Only the first line is read; ReadLine blocks until the child prints it, and
                // splitting on spaces yields the ten reported fields.
                string[] report = process.StandardOutput.ReadLine().Split(' ');
                // Waits at most 60000 ms; if the child has not ended by then the assert fails
                // instead of hanging the test run.
                Assert.True(process.WaitForExit(60000));
                // Initialised once, in the first update, after content loaded; ReplaceTick takes that update, and from
                // the next one on Tick runs the simulation with the update's time; a second core throws; Exit ends
                // the loop in the update that called it.
                Assert.Equal(new[] { "1", "1", "True", "2,3,4", "True", "InvalidOperationException", "True", "4", "True", "True" }, report);
            }
        }

        [Fact]
        public void X2_InputsPollTheDevicesOnEachGameTick()
        {
            // Nullable results mark "not seen yet", so each is recorded only at the first poll
            // that finds the key or button down.
            CInputs inputs = null;
            bool? keyJustPressed = null, clicked = null;
            // Built with the game, so the assertions below rely on the devices being polled as
            // frames run; it is disposed in the finally block.
            my.Run(() => inputs = new CInputs(my.IO));
            // Focuses the game window, moves the mouse to (200, 100) in it and then by (1, 1),
            // giving the (201, 101) asserted below, then holds Up and the left button.
            GameFixture.XInput("search --name \"Tower Defense\" windowfocus %1 mousemove --window %1 200 100 mousemove_relative 1 1 keydown Up mousedown 1");
            try
            {
                // The first poll that sees the key and the button down reports them as just pressed.
                for (int frame = 0; frame < 20 && (keyJustPressed == null || clicked == null); frame++)
                {
                    // Each Run gives the game a chance to poll; the loop stops after 20 runs even
                    // if the events never arrive, and the asserts then fail on null.
                    my.Run(() =>
                    {
                        if (keyJustPressed == null && inputs.KeyboardStates().current.IsKeyDown(Keys.Up))
                            keyJustPressed = inputs.KeyboardStates().WasJustPressed(Keys.Up);
                        if (clicked == null && inputs.mouseStates.current.LeftButton == ButtonState.Pressed)
                            clicked = inputs.mouseStates.WasLeftButtonClicked;
                    });
                }
                Assert.True(keyJustPressed);
                Assert.True(clicked);
                my.Run(() =>
                {
                    // A later poll still sees Up held but no longer reports it as just pressed;
                    // the same holds for the mouse click.
                    Assert.False(inputs.KeyboardStates().WasJustPressed(Keys.Up));
                    Assert.True(inputs.KeyboardStates(PlayerIndex.One).current.IsKeyDown(Keys.Up));
                    Assert.False(inputs.mouseStates.WasLeftButtonClicked);
                    Assert.Equal(new Point(201, 101), inputs.mouseStates.PointPosition);
                    Assert.Equal(new Vector2(201, 101), inputs.mouseStates.Vector2Position);
                    // These assertions expect no gamepad connected, so no lowest player index
                    // exists.
                    Assert.Equal(0, inputs.CountConnectedGamePads);
                    Assert.Null(inputs.LowestConnectedPlayerIndex);

                    // A player on the lowest connected pad, with keyboard and mouse on; with no
                    // pad, the held Up key alone must make IsUpPressed true.
                    var player = new CPlayerInput(CPlayerInput.EGamePadMode.lowest, true, true);
                    player.Update(inputs);
                    Assert.True(player.IsUpPressed);
                    Assert.False(player.IsDownPressed);
                    Assert.Equal(ButtonState.Pressed, player.MouseStates.current.LeftButton);
                });
            }
            finally
            {
                // Releases the key and button so later tests do not start with them held, and lets
                // two frames poll the release before the inputs are disposed.
                GameFixture.XInput("keyup Up mouseup 1");
                my.Frames(2);
                my.Run(() => inputs.Dispose());
            }
        }

        [Fact]
        public void X2_StatesReportEdgesAndPlayerInputMapsAndSwitchesDevices()
        {
            // Built without a game, so nothing polls; every state below is set by hand with
            // Update.
            var inputs = new CInputs();
            var pressed = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.DPadLeft | Buttons.Start);
            // Index 1 of gamePadStates is the state PlayerIndex.Two reads; one update from an
            // empty state makes Start and DPadLeft just pressed.
            inputs.gamePadStates[1].Update(pressed);
            Assert.True(inputs.WasJustPressed(PlayerIndex.Two, Buttons.Start));
            Assert.True(inputs.GamePadStates(PlayerIndex.Two).WasLeftJustPressed);
            Assert.True(inputs.GamePadStates(PlayerIndex.Two).IsLeftPressed);
            // Player zero's keyboard holds S and Escape, which the keyboard player below reads as
            // down and cancel.
            inputs.KeyboardStates(0).Update(new KeyboardState(Keys.S, Keys.Escape));
            inputs.mouseStates.Update(GameFixture.Mouse(0, 0, ButtonState.Pressed));

            var padPlayer = new CPlayerInput(PlayerIndex.Two, false, false);
            padPlayer.Update(inputs);
            Assert.Equal(PlayerIndex.Two, padPlayer.GamePadPlayerIndex);
            Assert.True(padPlayer.WasLeftJustPressed);
            Assert.True(padPlayer.WasEnterJustPressed);
            Assert.False(padPlayer.WasDownJustPressed);
            // Switching the mode to none drops the pad at once: no index and no pad edges, even
            // though the pad state is unchanged.
            padPlayer.GamePadMode = CPlayerInput.EGamePadMode.none;
            Assert.False(padPlayer.GamePadEnabled);
            Assert.Null(padPlayer.GamePadPlayerIndex);
            Assert.False(padPlayer.WasLeftJustPressed);
            // A second update with the same pressed state makes Start held rather than just
            // pressed, so WasJustPressed turns false.
            inputs.gamePadStates[1].Update(pressed);
            Assert.False(inputs.WasJustPressed(PlayerIndex.Two, Buttons.Start));
            // Mode four selects PlayerIndex.Four whether or not that pad has state.
            padPlayer.GamePadMode = CPlayerInput.EGamePadMode.four;
            Assert.Equal(PlayerIndex.Four, padPlayer.GamePadPlayerIndex);

            var keyPlayer = new CPlayerInput(CPlayerInput.EGamePadMode.none, true, true);
            keyPlayer.Update(inputs);
            Assert.True(keyPlayer.WasDownJustPressed);
            Assert.True(keyPlayer.IsDownPressed);
            Assert.True(keyPlayer.WasCancelJustPressed);
            Assert.False(keyPlayer.WasEnterJustPressed);
            Assert.True(keyPlayer.MouseStates.WasLeftButtonClicked);
            // The same keys again: S stays down but is no longer a fresh press.
            inputs.KeyboardStates().Update(new KeyboardState(Keys.S, Keys.Escape));
            Assert.False(keyPlayer.WasDownJustPressed);
            Assert.True(keyPlayer.IsDownPressed);
            // Disabling keyboard and mouse hides their states from the player although the shared
            // inputs still hold them.
            keyPlayer.KeyboardEnabled = false;
            keyPlayer.MouseEnabled = false;
            Assert.False(keyPlayer.IsDownPressed);
            Assert.False(keyPlayer.MouseStates.WasLeftButtonClicked);
            // Repeating the same states removes the edges from the inputs too, so the player's
            // false results here hold with either cause.
            inputs.KeyboardStates().Update(new KeyboardState(Keys.S, Keys.Escape));
            inputs.mouseStates.Update(GameFixture.Mouse(0, 0, ButtonState.Pressed));
            Assert.False(inputs.KeyboardStates().WasJustPressed(Keys.S));
            Assert.False(inputs.mouseStates.WasLeftButtonClicked);
            Assert.False(keyPlayer.WasDownJustPressed);
            Assert.False(keyPlayer.MouseStates.WasLeftButtonClicked);
        }

        /// <summary>
        /// Draws into a render target of the given size and gives back its pixels.
        /// </summary>
        private static Color[,] Render(int width, int height, Action<GraphicsDevice> draw)
        {
            // Indexed as [x, y], so the asserts read pixels by column first.
            Color[,] result = new Color[width, height];
            // Uses the device of HelperDrawing's sprite batch, so HelperDrawing must already be
            // set up by the running game.
            GraphicsDevice device = HelperDrawing.spriteBatch.GraphicsDevice;
            using (var target = new RenderTarget2D(device, width, height))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                draw(device);
                // Drawing returns to the back buffer before GetData reads the target, so the
                // target is no longer bound while it is read.
                device.SetRenderTarget(null);
                Color[] pixels = new Color[width * height];
                target.GetData(pixels);
                // GetData gives rows in order, so index i is row i / width and column i % width;
                // with width 200, i = 205 becomes [5, 1].
                for (int i = 0; i < pixels.Length; i++) result[i % width, i / width] = pixels[i];
            }
            return result;
        }

        private static bool Near(Color expected, Color actual)
        {
            // Each of R, G and B must differ by less than 40 and alpha is ignored, which absorbs
            // blending and smoothing at shape edges.
            return Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40;
        }

        private static bool Any(Color[,] pixels, Rectangle area, Func<Color, bool> test)
        {
            // Right and Bottom are excluded, so an area with zero width or height finds nothing
            // and returns false.
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (test(pixels[x, y])) return true;
            return false;
        }

        [Fact]
        public void X3_ShapesAreDrawnInScreenSpace()
        {
            my.Run(() =>
            {
                // The second line carries its own width 1 and blue, and is expected in blue at row
                // 196, while the first line takes the list's orange.
                var lineList = new List<CLine> { new CLine(new Vector2(10, 190), new Vector2(60, 190)), new CLine(new Vector2(10, 196), new Vector2(60, 196), 1, Color.Blue) };
                Color[,] pixels = Render(200, 200, device =>
                {
                    HelperDrawing.DrawLine(new Vector2(10, 10), new Vector2(190, 10), 4, Color.Red);
                    HelperDrawing.DrawRectangle(new Rectangle(20, 30, 60, 40), 2, Color.Lime);
                    HelperDrawing.DrawFilledRectangle(new Rectangle(100, 30, 40, 40), Color.Blue);
                    HelperDrawing.DrawCircle(new Vector2(50, 130), 30, 2, Color.Yellow);
                    HelperDrawing.DrawOval(new Rectangle(100, 100, 80, 40), 2, Color.Cyan);
                    HelperDrawing.DrawPoint(new Vector2(150, 170), 3, Color.Magenta);
                    HelperDrawing.DrawLineList(lineList, 2, Color.Orange);
                });
                // The 4-pixel line on row 10 must not reach row 14.
                Assert.True(Near(Color.Red, pixels[100, 10]));
                Assert.True(Near(Color.Black, pixels[100, 14]));
                // The outline of (20, 30, 60, 40) shows at its left edge x = 20 and its bottom
                // edge y = 70, while its inside at (50, 50) stays black.
                Assert.True(Near(Color.Lime, pixels[20, 50]) && Near(Color.Lime, pixels[50, 70]));
                Assert.True(Near(Color.Black, pixels[50, 50]));
                Assert.True(Near(Color.Blue, pixels[120, 50]));
                // Radius 30 around (50, 130) puts (80, 130) and (50, 100) on the ring; the centre
                // stays black.
                Assert.True(Near(Color.Yellow, pixels[80, 130]) && Near(Color.Yellow, pixels[50, 100]));
                Assert.True(Near(Color.Black, pixels[50, 130]));
                // The oval fills (100, 100, 80, 40), centred at (140, 120); its right edge is x =
                // 180 and its top y = 100.
                Assert.True(Near(Color.Cyan, pixels[180, 120]) && Near(Color.Cyan, pixels[140, 100]));
                Assert.True(Near(Color.Black, pixels[140, 120]));
                // A point of size 3 at (150, 170) must also cover (152, 172), so it spreads right
                // and down from its position.
                Assert.True(Near(Color.Magenta, pixels[150, 170]) && Near(Color.Magenta, pixels[152, 172]));
                Assert.True(Near(Color.Orange, pixels[30, 190]));
                Assert.True(Near(Color.Blue, pixels[30, 196]));
            });
        }

        [Fact]
        public void X3_TextIsAlignedBorderedAndWrapped()
        {
            my.Run(() =>
            {
                // Accepts only near-white pixels, so the red border of the centred text is not
                // taken for its letters.
                Func<Color, bool> white = c => c.R > 200 && c.G > 200 && c.B > 200;
                Color[,] pixels = Render(300, 200, device =>
                {
                    HelperDrawing.DrawArial("Left", new Vector2(0, 0), 16, Color.White, EHorizontalTextAlignment.left);
                    HelperDrawing.DrawArial("Right", new Vector2(300, 40), 16, Color.White, EHorizontalTextAlignment.right);
                    HelperDrawing.DrawArialWithBorder("Centre", new Vector2(150, 80), 16, Color.White, Color.Red, EHorizontalTextAlignment.center);
                    HelperDrawing.DrawArial("Low", new Rectangle(0, 120, 300, 80), 16, Color.White, EHorizontalTextAlignment.left, EVerticalTextAlignment.bottom);
                });
                // Each alignment is checked both ways: left text appears in the first 60 columns
                // but not in the right half, right text the reverse.
                Assert.True(Any(pixels, new Rectangle(0, 0, 60, 30), white));
                Assert.False(Any(pixels, new Rectangle(150, 0, 150, 30), white));
                Assert.True(Any(pixels, new Rectangle(240, 40, 60, 30), white));
                Assert.False(Any(pixels, new Rectangle(0, 40, 150, 30), white));
                // Centred on x = 150, the text must have white on both sides of that column; red
                // border pixels must lie around it.
                Assert.True(Any(pixels, new Rectangle(110, 80, 40, 30), white) && Any(pixels, new Rectangle(150, 80, 40, 30), white));
                Assert.True(Any(pixels, new Rectangle(100, 78, 100, 34), c => c.R > 200 && c.G < 60));
                // Bottom-aligned in the 80-pixel-high rectangle starting at row 120, nothing white
                // may be in its top 40 rows and some must be in its bottom 40.
                Assert.False(Any(pixels, new Rectangle(0, 120, 300, 40), white));
                Assert.True(Any(pixels, new Rectangle(0, 160, 60, 40), white));

                SpriteFont font = HelperDrawing.fontArial;
                // At this size the font is drawn unscaled, so the widths below are the measured ones.
                float size = font.MeasureString("Wj_^").Y * 0.6f;
                // The width fits exactly "one two ", so "three" cannot join the first line; line
                // is one line's height.
                int width = (int)font.MeasureString("one two ").X, line = (int)font.MeasureString("A").Y;
                Assert.Equal("one two\nthree\nfour", HelperDrawing.WordWrapText("one two three four", new Rectangle(0, 0, width, 500), font, size));
                // With room for only one line the wrap keeps that line and its newline and drops
                // the rest.
                Assert.Equal("one two\n", HelperDrawing.WordWrapText("one two three four", new Rectangle(0, 0, width, line), font, size));

                // At twice the native size, text at the bottom of a rectangle stays inside it, bordered or not.
                Color[,] large = Render(300, 200, device =>
                {
                    HelperDrawing.DrawArial("Low", new Rectangle(0, 0, 140, 100), size * 2, Color.White, EHorizontalTextAlignment.left, EVerticalTextAlignment.bottom);
                    HelperDrawing.DrawArialWithBorder("Low", new Rectangle(150, 0, 150, 100), size * 2, Color.White, Color.Red, EHorizontalTextAlignment.left, EVerticalTextAlignment.bottom);
                });
                Assert.True(Any(large, new Rectangle(0, 50, 140, 50), white) && Any(large, new Rectangle(150, 50, 150, 50), white));
                // Nothing at all may be drawn in rows 100 and below, outside both rectangles.
                Assert.False(Any(large, new Rectangle(0, 100, 300, 100), c => c != Color.Black));
            });
        }

        private static CLookAtCamera Camera(GraphicsDevice device)
        {
            // A 45-degree field of view with near plane 0.1 and far plane 100, placed 10 units
            // along +z and aimed at the origin.
            var camera = new CLookAtCamera(device, MathHelper.PiOver4, 0.1f, 100);
            camera.Position = new Vector3(0, 0, 10);
            camera.LookAt = Vector3.Zero;
            return camera;
        }

        private static Point At(CCamera camera, Vector3 position)
        {
            Vector3 projected = camera.Project(position);
            // Project gives screen coordinates with depth in Z; the depth is dropped and X and Y
            // are truncated to whole pixels.
            return new Point((int)projected.X, (int)projected.Y);
        }

        [Fact]
        public void X4_LinesRectanglesAndBoxesAreDrawnThroughACamera()
        {
            my.Run(() =>
            {
                // Filled inside the draw callback, where the camera exists, and read once Render
                // returns.
                Point line = Point.Zero, rectangle = Point.Zero, box = Point.Zero, outside = Point.Zero;
                Color[,] pixels = Render(200, 200, device =>
                {
                    CLookAtCamera camera = Camera(device);
                    HelperDrawing.Draw3DLine(new Vector3(-2, 0, 0), new Vector3(2, 0, 0), 0.2f, Color.Red, camera);
                    HelperDrawing.Draw3DRectangle(new Vector3(0, 2.5f, 0), new Vector2(2, 1), Vector3.Backward, Color.Lime, camera);
                    HelperDrawing.DrawBoundingBox(new BoundingBox(new Vector3(-1, -3.5f, -1), new Vector3(1, -1.5f, 1)), camera, Color.Blue, 0.05f);
                    // Each expected point is projected with the camera used for drawing, so the
                    // asserts need no fixed pixel values.
                    line = At(camera, new Vector3(1.5f, 0, 0));
                    rectangle = At(camera, new Vector3(0.8f, 2.5f, 0));
                    box = At(camera, new Vector3(0, -2.5f, 0));
                    // The rectangle is 2 wide around x = 0, so x = 3 on its row lies outside it
                    // and must stay black, while x = 0.8 lies inside.
                    outside = At(camera, new Vector3(3, 2.5f, 0));
                });
                Assert.True(Near(Color.Red, pixels[line.X, line.Y]));
                Assert.True(Near(Color.Lime, pixels[rectangle.X, rectangle.Y]));
                Assert.True(Near(Color.Blue, pixels[box.X, box.Y]));
                Assert.True(Near(Color.Black, pixels[outside.X, outside.Y]));
            });
        }

        [Fact]
        public void X5_CamerasProjectPickAndBoundWhatTheySee()
        {
            my.Run(() =>
            {
                GraphicsDevice device = my.IO.GraphicsDevice;
                var viewport = new Viewport(100, 50, 400, 300);
                var lookAt = new CLookAtCamera(device, viewport, MathHelper.PiOver4, 0.1f, 100);
                lookAt.Position = new Vector3(0, 0, 10);
                lookAt.LookAt = Vector3.Zero;
                // ProjectToVector2 puts the origin at (200, 150), half of the 400 by 300 viewport,
                // while PickRay below takes that centre as (300, 200), offset by the viewport's
                // (100, 50).
                Assert.Equal(new Vector2(200, 150), Round(lookAt.ProjectToVector2(Vector3.Zero)));
                // Depth strictly between 0 and 1 places the origin between the near and far
                // planes.
                Assert.True(lookAt.Project(Vector3.Zero).Z is > 0 and < 1);
                Ray ray = lookAt.PickRay(new Point(300, 200));
                Assert.Equal(Vector3.Forward, Round(ray.Direction));
                // The ray starts on the near plane, 0.1 in front of the camera at z = 10, so its z
                // lies between 9 and 10.
                Assert.True(ray.Position.Z < 10 && ray.Position.Z > 9);
                Assert.Equal(ContainmentType.Contains, lookAt.BoundingFrustum.Contains(Vector3.Zero));
                Assert.Equal(ContainmentType.Disjoint, lookAt.BoundingFrustum.Contains(new Vector3(0, 0, 20)));
                Assert.Equal(viewport.TitleSafeArea, lookAt.TitleSafeArea);
                Assert.Equal(new Vector2(300, 200), lookAt.TitleSafeAreaCenter);
                // The aspect ratio comes from the viewport, 400 / 300, not from the device.
                Assert.Equal(Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 400f / 300, 0.1f, 100), lookAt.ProjectionMatrix);
                lookAt.SetForward(Vector3.Left);
                // SetForward keeps the position and sets LookAt one unit along the given
                // direction: (0, 0, 10) plus (-1, 0, 0).
                Assert.Equal(new Vector3(-1, 0, 10), lookAt.LookAt);

                var turning = new CQuaternionCamera(device, viewport, MathHelper.PiOver4, 0.1f, 100);
                turning.Position = new Vector3(0, 0, 10);
                Assert.Equal(new Vector2(200, 150), Round(turning.ProjectToVector2(Vector3.Zero)));
                // A yaw of a quarter turn points the camera from Forward to Left; the point 5
                // units to its left then projects to the centre and the origin leaves the frustum.
                turning.AddYawPitchRoll(MathHelper.PiOver2, 0, 0);
                Assert.Equal(Vector3.Left, Round(turning.Forward));
                Assert.Equal(new Vector2(200, 150), Round(turning.ProjectToVector2(new Vector3(-5, 0, 10))));
                Assert.Equal(ContainmentType.Disjoint, turning.BoundingFrustum.Contains(Vector3.Zero));
            });
        }

        /// <summary>
        /// Rounding absorbs float error before exact equality, so 199.99997 compares as 200.
        /// </summary>
        private static Vector2 Round(Vector2 v) { return new Vector2((float)Math.Round(v.X, 2), (float)Math.Round(v.Y, 2)); }
        private static Vector3 Round(Vector3 v) { return new Vector3((float)Math.Round(v.X, 3), (float)Math.Round(v.Y, 3), (float)Math.Round(v.Z, 3)); }

        [Fact]
        public void X6_ModelsRenderAndGiveTheirBoundsAndVertices()
        {
            my.Run(() =>
            {
                var cylinder = new CModel(my.IO.Content, @"Alneren.XNA\Models\Sizeable Cylinder");
                // The model spans -1 to 1 on x and y and -1 to 0 on z.
                Assert.Equal(new BoundingBox(new Vector3(-1, -1, -1), new Vector3(1, 1, 0)), cylinder.BoundingBox);
                Assert.Equal(BoundingSphere.CreateFromBoundingBox(cylinder.BoundingBox), cylinder.BoundingSphere);
                List<Vector3> vertices = cylinder.Vertices();
                List<short> indices = cylinder.Indices();
                // 192 indices make 64 triangles, and every index must name an existing vertex.
                Assert.Equal(16 * 4 * 3, indices.Count);
                Assert.All(indices, index => Assert.InRange(index, 0, vertices.Count - 1));
                Assert.Contains(new Vector3(0, 0, -1), vertices);
                Assert.Equal(Matrix.Identity, HelperModel.GetAbsoluteTransform(cylinder.Meshes[0].ParentBone));
                BoundingSphere sphere = HelperModel.CreateBoundingSphere(cylinder.BaseModel);
                // Enlarged by a thousandth so vertices lying on the sphere's surface are not
                // judged outside through rounding.
                sphere.Radius *= 1.001f;
                Assert.All(vertices, v => Assert.NotEqual(ContainmentType.Disjoint, sphere.Contains(v)));

                Point rendered = Point.Zero, vertex = Point.Zero, moved = Point.Zero;
                Color[,] pixels = Render(200, 200, device =>
                {
                    CLookAtCamera camera = Camera(device);
                    ((BasicEffect)cylinder.Meshes[0].Effects[0]).DiffuseColor = Color.Red.ToVector3();
                    cylinder.RenderNow(Matrix.CreateTranslation(-3, 0, 0), camera);
                    // A point left of and below the centre of the cylinder drawn at x = -3, which
                    // must show red.
                    rendered = At(camera, new Vector3(-3.3f, -0.4f, 0));
                    var effect = new BasicEffect(device) { DiffuseColor = Color.Lime.ToVector3(), View = camera.ViewMatrix, Projection = camera.ProjectionMatrix };
                    HelperModel.DrawModel(cylinder.BaseModel, effect);
                    moved = At(camera, Vector3.Zero);
                    // The vertices come with the bone transforms, and RenderNow left the root moved to x = -3.
                    cylinder.DrawVertices(camera, Matrix.Identity, 2, Color.Blue);
                    vertex = At(camera, new Vector3(-2, 0, 0));
                });
                Assert.True(Near(Color.Red, pixels[rendered.X, rendered.Y]));
                Assert.True(Near(Color.Lime, pixels[moved.X, moved.Y]));
                Assert.True(Near(Color.Blue, pixels[vertex.X, vertex.Y]));

                var effectForAll = new BasicEffect(my.IO.GraphicsDevice);
                // The given effect must replace the mesh part effects, as the Same assertion
                // checks by reference.
                cylinder.FillWithEffect(effectForAll);
                Assert.Same(effectForAll, cylinder.Meshes[0].MeshParts[0].Effect);

                Model rectangle = my.IO.Content.Load<Model>(@"Alneren.XNA\Models\Sizeable Rectangle");
                // Replacing BaseModel must recompute the bounds to match those of a fresh CModel
                // built on the new model.
                cylinder.BaseModel = rectangle;
                Assert.Equal(new CModel(rectangle).BoundingBox, cylinder.BoundingBox);
            });
        }

        [Fact]
        public void X7_ModelCombinerKeepsCopiesBuffersAndTagsInStep()
        {
            my.Run(() =>
            {
                var model = new CModel(my.IO.Content, @"Alneren.XNA\Models\Sizeable Rectangle");
                var combiner = new CModelCombiner<VertexPositionNormalTexture>(model);
                // Vertices in one copy of the source model; each Add appends this many.
                int perCopy = combiner.SourceVertices.Length;
                CModelCombiner.ITag left = combiner.Add(Matrix.CreateTranslation(-3, 0, 0));
                // Scales by 2, then turns half a turn about Y; the second copy's vertices must
                // equal the source ones under this matrix.
                Matrix turned = Matrix.CreateScale(2) * Matrix.CreateRotationY(MathHelper.Pi);
                CModelCombiner.ITag middle = combiner.Add(turned);
                CModelCombiner.ITag right = combiner.Add(Matrix.CreateTranslation(3, 0, 0));
                Assert.Equal(3, combiner.Count);
                Assert.Equal(3 * perCopy, combiner.VertexCount);
                Assert.Equal(3 * 4, combiner.PrimitiveCount);
                Assert.Equal(Round(Vector3.Transform(combiner.SourceVertices[0].Position, turned)), Round(combiner.Vertices[perCopy].Position));
                // Normals go through TransformNormal, which ignores translation.
                Assert.Equal(Round(Vector3.TransformNormal(combiner.SourceVertices[0].Normal, turned)), Round(combiner.Vertices[perCopy].Normal));
                // Adding copies marks the combiner dirty until Update.
                Assert.True(combiner.Dirty);

                combiner.Update();
                Assert.False(combiner.Dirty);
                // Copies at x = -3 and x = 3 reach 0.5 each way and the doubled middle one reaches
                // 1, so x runs -3.5 to 3.5 and y -1 to 1 from the middle copy.
                Assert.Equal(new Vector3(-3.5f, -1, 0), Round(combiner.BoundingBox.Min));
                Assert.Equal(new Vector3(3.5f, 1, 0), Round(combiner.BoundingBox.Max));
                // The buffer may hold more vertices than the copies use.
                Assert.True(combiner.VertexBuffer.VertexCount >= 3 * perCopy);

                combiner.Remove(left);
                Assert.Equal(2, combiner.Count);
                // After removing the left copy the remaining two are packed from 0: the second
                // copy's indices equal the first's plus perCopy.
                int indicesPerCopy = combiner.Indices.Count / 2;
                Assert.All(combiner.Indices, index => Assert.InRange(index, 0, 2 * perCopy - 1));
                Assert.Equal(combiner.Indices.Take(indicesPerCopy).Select(index => index + perCopy), combiner.Indices.Skip(indicesPerCopy).Select(index => (int)index));
                combiner.Remove(right);
                combiner.Update();
                // Only the middle copy remains, so the box shrinks to its -1 to 1.
                Assert.Equal(new Vector3(-1, -1, 0), Round(combiner.BoundingBox.Min));
                Assert.Equal(new Vector3(1, 1, 0), Round(combiner.BoundingBox.Max));

                Color[,] pixels = Render(200, 200, device =>
                {
                    ((BasicEffect)combiner.Effect).DiffuseColor = Color.Lime.ToVector3();
                    combiner.Render(Camera(device));
                });
                // The doubled middle copy at the origin covers the centre of the image.
                Assert.True(Near(Color.Lime, pixels[100, 100]));

                combiner.Remove(middle);
                combiner.Update();
                // With no copies left, Update leaves no vertex buffer.
                Assert.Null(combiner.VertexBuffer);
                combiner.Dispose();
                Assert.True(combiner.Disposed);

                // A model turned by its bone gives copies whose normals turn with it.
                Matrix root = model.Root.Transform, quarter = Matrix.CreateRotationY(MathHelper.PiOver2);
                // The combiner reads the bone transform when constructed, so the root is turned
                // only for that and restored at once, leaving the model as it was.
                model.Root.Transform = quarter;
                var turnedModel = new CModelCombiner<VertexPositionNormalTexture>(model);
                model.Root.Transform = root;
                Assert.Equal(Round(Vector3.TransformNormal(combiner.SourceVertices[0].Normal, quarter)), Round(turnedModel.SourceVertices[0].Normal));
                turnedModel.Dispose();
            });
        }

        [Fact]
        public void X10_TexturesAreSetReadFloodFilledAndCleared()
        {
            my.Run(() =>
            {
                using (var texture = new Texture2D(my.IO.GraphicsDevice, 8, 8))
                {
                    HelperTexture2D.Clear(texture, Color.Black);
                    HelperTexture2D.Set(texture, new Rectangle(2, 2, 3, 3), Color.Red);
                    HelperTexture2D.Set(texture, 3, 3, Color.White);
                    Assert.Equal(Color.White, HelperTexture2D.Get(texture, 3, 3));
                    Assert.Equal(Color.Red, HelperTexture2D.Get(texture, 2, 4));
                    Assert.Equal(new Rectangle(2, 2, 3, 3), HelperTexture2D.FloodFillBoundary(texture, 2, 2));
                    Assert.Equal(new Rectangle(0, 0, 8, 8), HelperTexture2D.FloodFillBoundary(texture, 0, 0));

                    HelperTexture2D.FloodFill(texture, 7, 7, Color.Blue);
                    Assert.Equal(Color.Blue, HelperTexture2D.Get(texture, 0, 0));
                    Assert.Equal(Color.Red, HelperTexture2D.Get(texture, 2, 2));
                    Assert.Equal(Color.White, HelperTexture2D.Get(texture, 3, 3));

                    HelperTexture2D.CColorMatrix block = HelperTexture2D.Get(texture, new Rectangle(1, 1, 3, 3));
                    HelperTexture2D.Set(texture, block, 5, 5);
                    Assert.Equal(Color.White, HelperTexture2D.Get(texture, 7, 7));

                    HelperTexture2D.Set(texture, 0, 0, new Color(10, 20, 30, 0));
                    HelperTexture2D.RemoveAlpha(texture);
                    Assert.Equal(new Color(10, 20, 30, 255), HelperTexture2D.Get(texture, 0, 0));
                }

                // Only the bottom right pixel joins row 200 to the region; it lies 96 columns and 200 rows from the start.
                using (var tall = new Texture2D(my.IO.GraphicsDevice, 97, 201))
                {
                    HelperTexture2D.Clear(tall, Color.Black);
                    HelperTexture2D.Set(tall, new Rectangle(0, 200, 96, 1), Color.White);
                    Assert.Equal(new Rectangle(0, 0, 97, 201), HelperTexture2D.FloodFillBoundary(tall, 0, 0));
                }
            });
        }

        class Spark : CParticle
        {
            public int ticks;
            public override void Tick()
            {
                // Disposes itself on its second tick, so a third tick of the systems must not
                // reach it.
                if (++ticks == 2) Dispose();
            }
        }

        [Fact]
        public void X11_ParticlesTickRenderFacingTheCameraAndDispose()
        {
            my.Run(() =>
            {
                using (var red = new Texture2D(my.IO.GraphicsDevice, 1, 1))
                using (var blue = new Texture2D(my.IO.GraphicsDevice, 1, 1))
                {
                    red.SetData(new[] { Color.Red });
                    blue.SetData(new[] { Color.Blue });
                    var systems = new CParticleSystems();
                    var left = new Spark { position = new Vector3(-2, 0, 0), size = new Vector2(1, 1) };
                    var right = new Spark { position = new Vector3(2, 0, 0), size = new Vector2(1, 1) };
                    systems.Add(red, left);
                    systems.Add(blue, right);
                    // Adding a particle that is already added throws.
                    Assert.Throws<InvalidOperationException>(() => systems.Add(red, left));

                    Point leftAt = Point.Zero, rightAt = Point.Zero;
                    Color[,] pixels = Render(200, 200, device =>
                    {
                        CLookAtCamera camera = Camera(device);
                        // Seen from above and in front, the flat particles show only if they are
                        // turned to face the camera.
                        camera.Position = new Vector3(0, 10, 10);
                        systems.Render(camera);
                        leftAt = At(camera, left.position);
                        rightAt = At(camera, right.position);
                    });
                    Assert.True(Near(Color.Red, pixels[leftAt.X, leftAt.Y]));
                    Assert.True(Near(Color.Blue, pixels[rightAt.X, rightAt.Y]));

                    systems.Tick();
                    systems.Tick();
                    systems.Tick();
                    // Three ticks but only two counted: the disposed particle is not ticked again.
                    Assert.Equal(2, left.ticks);
                    Color[,] empty = Render(200, 200, device => systems.Render(Camera(device)));
                    // Once disposed, neither particle draws anything.
                    Assert.False(Any(empty, new Rectangle(0, 0, 200, 200), c => c != Color.Black));
                }
            });
        }

        [Fact]
        public void X12_PlayedCuesReportAndStopTheirCue()
        {
            my.Run(() =>
            {
                SoundBank bank = my.IO.soundbank;
                Cue cue = bank.GetCue("Select");
                // The wrapper only reports on the cue; it is not playing until the cue's own Play.
                var played = new CPlayedCue(cue);
                Assert.False(played.IsPlaying);
                cue.Play();
                Assert.True(played.IsPlaying);
                Assert.False(played.IsPreparing);
                played.Stop(AudioStopOptions.Immediate);
                Assert.False(played.IsPlaying);
                // Stopping does not dispose; disposing the cue itself is what makes the wrapper
                // report disposed.
                Assert.False(played.IsDisposed);
                cue.Dispose();
                Assert.True(played.IsDisposed);

                var listener = new AudioListener { Position = Vector3.Zero };
                var emitter = new AudioEmitter { Position = new Vector3(3, 0, 4) };
                Cue placed = bank.GetCue("Hit");
                // Nothing calls Play here, yet the wrapped 3D cue is expected to play at once.
                var played3D = new CPlayedCue(new CCue3D(placed, listener, emitter));
                Assert.True(played3D.IsPlaying);
                // The emitter is 3 and 4 units off the listener, so the distance is 5.
                Assert.Equal(5f, placed.GetVariable("Distance"), 3);
                played3D.Stop(AudioStopOptions.AsAuthored);
                Assert.False(played3D.IsPlaying);
                Assert.False(played3D.IsDisposed);

                Cue varied = bank.GetCue("Hit");
                new CCueVariable { Name = "DopplerPitchScalar", Value = 2 }.Apply(varied);
                Assert.Equal(2f, varied.GetVariable("DopplerPitchScalar"));
                // A variable name the cue does not have throws IndexOutOfRangeException.
                Assert.Throws<IndexOutOfRangeException>(() => new CCueVariable { Name = "Nothing", Value = 1 }.Apply(varied));

                // A null cue counts as disposed and never playing.
                var none = new CPlayedCue((Cue)null);
                Assert.True(none.IsDisposed);
                Assert.False(none.IsPlaying);
            });
        }

        [Fact]
        public void X13_FileIOOpensTheIsolatedStore()
        {
            // A file written through one CFileIO's container is read through a second one, so both
            // must open the same store.
            var storage = new CFileIO().Container;
            using (var writer = new StreamWriter(storage.CreateFile("test.txt")))
                writer.Write("saved");
            using (var reader = new StreamReader(new CFileIO().Container.OpenFile("test.txt", FileMode.Open)))
                Assert.Equal("saved", reader.ReadToEnd());
            // Deleted afterwards so the next run starts without the file.
            storage.DeleteFile("test.txt");
            Assert.False(storage.FileExists("test.txt"));
        }
    }
}
