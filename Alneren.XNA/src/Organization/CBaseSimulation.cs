/*
 * Serves as a base for simulations whose internal Tick and Initialize forward to overridable
 * hooks; Tick records the frame's GameTime and calls OnTick only while Ticking is true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Alneren.XNA.Organization
{
    public class CBaseSimulation
    {
        public CBaseSimulation()
        {
        }

        bool myTicking = true;
        public bool Ticking
        {
            get { return myTicking; }
            set { myTicking = value; }
        }

        GameTime myGameTime = null;
        public GameTime GameTime
        {
            get { return myGameTime; }
        }

        internal void Tick(GameTime gameTime)
        {
            // While paused, GameTime keeps the last ticked value, or null if no tick has run.
            if (!myTicking)
            {
                return;
            }

            myGameTime = gameTime;

            OnTick();
        }

        protected virtual void OnTick()
        {
        }


        internal void Initialize()
        {
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }
    }
}
