using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using Alneren.XNA.Input;
using Example;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NordaVo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game as Program.Main makes it, with a way back to the first wave between tests.
    /// </summary>
    public class TestGame : CTowerDefenseGame
    {
        public void Restart()
        {
            SetupGame();
            myCurrentWaveIndex = -1;
            NextWave();
            myTicksBeforeNextEnemy = 0;
        }
    }

    /// <summary>
    /// One game window for the whole run (HelperDrawing binds the first game it is given), running its own game loop on
    /// one thread, since the graphics device belongs to the thread that made it. The loop waits at the start of each
    /// update for one piece of a test's work, so every Run is one update of the game, seen by the rest of that update
    /// and drawn after it.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> myWork = new BlockingCollection<Action>();
        private readonly Thread myThread;

        public TestGame Game;
        public CIO IO { get { return Game.io; } }

        public GameFixture()
        {
            myThread = new Thread(() =>
            {
                Game = new TestGame();
                IO.IsFixedTimeStep = false;
                IO.Tick += () =>
                {
                    Action work;
                    if (myWork.TryTake(out work, Timeout.Infinite)) work();
                };
                IO.Run();
            });
            myThread.Start();
            // Clicks are given to the window's own input handling through an input set that the tests fill.
            Run(() =>
            {
                IO.inputs.Dispose();
                IO.inputs = new CInputs();
            });
        }

        public void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                myWork.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null) error.Throw();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) Run(() => { });
        }

        /// <summary>
        /// Rests the mouse at a point, as a hover, and lets a frame be drawn.
        /// </summary>
        public void Hover(int x, int y)
        {
            Run(() => IO.inputs.mouseStates.previous = IO.inputs.mouseStates.current = Mouse(x, y, ButtonState.Released));
            Frames(1);
        }

        /// <summary>
        /// One left click at a point of the window, seen by one update.
        /// </summary>
        public void Click(int x, int y)
        {
            Run(() =>
            {
                IO.inputs.mouseStates.previous = Mouse(x, y, ButtonState.Released);
                IO.inputs.mouseStates.current = Mouse(x, y, ButtonState.Pressed);
            });
            Hover(x, y);
        }

        public void ClickCell(int x, int y)
        {
            Click(x * 32 + 16, y * 32 + 16);
        }

        /// <summary>
        /// Build bar slot i, as CIO lays them out.
        /// </summary>
        public void ClickBuildBar(int i)
        {
            Click(1024 - 50, 32 + i * 32 + 16);
        }

        // CSimpleButton tests a click 12 pixels down and right of the pointer, so these points sit 12 pixels up and
        // left of each button's middle.
        public void ClickNextWave() { Click(1024 - 100 - 60 + 16, 768 - 50 + 8); }
        public static readonly Point LevelUpButton = new Point(1024 - 100 - 120 + 16, 768 - 100 + 8);
        public static readonly Point ClassUpButton = new Point(1024 - 100 + 16, 768 - 100 + 8);
        public void ClickLevelUp() { Click(LevelUpButton.X, LevelUpButton.Y); }
        public void ClickClassUp() { Click(ClassUpButton.X, ClassUpButton.Y); }
        public void ClickDisband() { Click(1024 - 100 - 60 + 16, 768 - 150 + 8); }

        internal static MouseState Mouse(int x, int y, ButtonState left)
        {
            return new MouseState(x, y, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>
        /// The colour of one pixel of the frame just drawn.
        /// </summary>
        public Color Pixel(int x, int y)
        {
            Color[] pixel = new Color[1];
            IO.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        /// <summary>
        /// Presses or releases a real key or mouse button on the virtual display, for the code that polls the devices
        /// itself.
        /// </summary>
        public static void XInput(string arguments)
        {
            using (Process tool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                tool.WaitForExit();
                Assert.Equal(0, tool.ExitCode);
            }
        }

        public void Dispose()
        {
            myWork.Add(() => IO.Exit());
            myWork.CompleteAdding();
            myThread.Join();
        }
    }

    [CollectionDefinition("Window")]
    public class WindowCollection : ICollectionFixture<GameFixture>
    {
    }
}
