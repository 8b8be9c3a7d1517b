using Microsoft.Xna.Framework;

namespace Alneren.XNA
{
    /// <summary>
    /// The XNA game the library builds on. Each update raises ReplaceTick while it has a handler,
    /// and Tick otherwise; OnTick and OnRender are the per-frame hooks for subclasses.
    /// </summary>
    public class CGame : Game
    {
        public delegate void DTick();

        public event DTick Tick;
        public event DTick ReplaceTick;

        public GraphicsDeviceManager graphicsDeviceManager;

        private GameTime myLastTickTime = new GameTime();
        private GameTime myLastRenderTime = new GameTime();
        private bool myLoadContentComplete;

        public CGame()
        {
            graphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        public GameTime LastTickTime { get { return myLastTickTime; } }
        public GameTime LastRenderTime { get { return myLastRenderTime; } }
        public bool LoadContentComplete { get { return myLoadContentComplete; } }

        /// <summary>
        /// base.Initialize runs LoadContent, so the flag is raised after a subclass's LoadContent.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            myLoadContentComplete = true;
        }

        protected override void Update(GameTime gameTime)
        {
            myLastTickTime = gameTime;
            OnTick();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            myLastRenderTime = gameTime;
            OnRender();
            base.Draw(gameTime);
        }

        protected virtual void OnTick()
        {
            if (ReplaceTick != null)
            {
                ReplaceTick();
            }
            else if (Tick != null)
            {
                Tick();
            }
        }

        protected virtual void OnRender()
        {
        }
    }
}
