/*
 * Collects per-frame input snapshots for four game pads, one keyboard and the mouse, passing each
 * new reading to that device's holder through Update. Tick refreshes all of them and picks the
 * lowest-numbered connected pad. It runs when called directly or, if the object was built with a
 * CGame, on each game Tick event. Queries such as WasJustPressed read the held previous and
 * current readings, so they reflect only what the last Tick stored. Dispose unhooks from the game
 * event.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Alneren.Collections;

using Keyboard = Microsoft.Xna.Framework.Input.Keyboard;
using Mouse = Microsoft.Xna.Framework.Input.Mouse;

namespace Alneren.XNA.Input
{
    public class CInputs
    {
        private CGame myGame;

        public CMouseStates mouseStates;
        /// <summary>
        /// Indexed by PlayerIndex cast to int, so entries 0 to 3 match PlayerIndex One to Four.
        /// </summary>
        public CGamePadStates[] gamePadStates = new CGamePadStates[4];
        private PlayerIndex? myLowestConnectedPlayerIndex = null;
        public CGamePadStates lowestConnectedGamePadStates = new CGamePadStates();
        private readonly CGamePadStates myDefaultGamepadStates = new CGamePadStates();

        /// <summary>
        /// Only one keyboard holder exists, so KeyboardStates with index 1 or more, or any
        /// PlayerIndex but One, throws IndexOutOfRangeException.
        /// </summary>
        private CKeyboardStates[] myKeyboardStates = new CKeyboardStates[1];

        public CInputs()
        {
            Initialize();
        }

        /// <summary>
        /// Subscribes to the game's Tick event; until Dispose removes the handler, the game's event
        /// keeps this object reachable.
        /// </summary>
        public CInputs(CGame game)
        {
            myGame = game;
            Initialize();

            myGame.Tick += myGame_Tick;
        }

        private void Initialize()
        {
            for (int i = 0; i < gamePadStates.Length; ++i)
            {
                gamePadStates[i] = new CGamePadStates();
            }
            for (int i = 0; i < myKeyboardStates.Length; ++i)
            {
                myKeyboardStates[i] = new CKeyboardStates();
            }
            mouseStates = new CMouseStates();
        }

        ~CInputs()
        {
            Dispose();
        }

        public void Tick()
        {
            // With no pad connected, this stays the shared default instance, which Tick never
            // updates, and there is no lowest index.
            lowestConnectedGamePadStates = myDefaultGamepadStates;
            myLowestConnectedPlayerIndex = null;

            // Every pad is still updated after the first connected one is found; setFirst only
            // stops later pads replacing it. Example: with pads 1 and 3 connected, the lowest
            // index becomes PlayerIndex.Two.
            bool setFirst = false;
            for (int i = 0; i < gamePadStates.Length; i ++)
            {
                gamePadStates[i].Update(GamePad.GetState((PlayerIndex)i));

                if (!setFirst && gamePadStates[i].current.IsConnected)
                {
                    lowestConnectedGamePadStates = gamePadStates[i];
                    myLowestConnectedPlayerIndex = (PlayerIndex)i;
                    setFirst = true;
                }
            }

            myKeyboardStates[0].Update(Keyboard.GetState());
            mouseStates.Update(Mouse.GetState());
        }

        private void myGame_Tick()
        {
            Tick();
        }

        /// <summary>
        /// Counts from the readings stored by the last Tick, not from the hardware directly.
        /// </summary>
        public int CountConnectedGamePads
        {
            get
            {
                int connected = 0;
                for (int i = 0; i < gamePadStates.Length; i++)
                {
                    if (gamePadStates[i].current.IsConnected)
                    {
                        connected++;
                    }
                }
                return connected;
            }
        }

        public PlayerIndex? LowestConnectedPlayerIndex
        {
            get
            {
                return myLowestConnectedPlayerIndex;
            }
        }

        /// <summary>
        /// True when the button was up in the previous reading and down in the current one held for
        /// that player's pad.
        /// </summary>
        public bool WasJustPressed(PlayerIndex player, Buttons button)
        {
            int playerInt = (int)player;
            return gamePadStates[playerInt].previous.IsButtonUp(button) &&
                gamePadStates[playerInt].current.IsButtonDown(button);
        }

        public CGamePadStates GamePadStates(PlayerIndex player)
        {
            return gamePadStates[(int)player];
        }

        public CKeyboardStates KeyboardStates()
        {
            return myKeyboardStates[0];
        }

        public CKeyboardStates KeyboardStates(int index)
        {
            return myKeyboardStates[index];
        }

        public CKeyboardStates KeyboardStates(PlayerIndex playerIndex)
        {
            return myKeyboardStates[(int)playerIndex];
        }

        /// <summary>
        /// The null check makes calls after the first unhook, including the one from the finalizer,
        /// do nothing.
        /// </summary>
        public void Dispose()
        {
            if (myGame != null)
            {
                myGame.Tick -= myGame_Tick;
                myGame = null;
            }
        }
    }
}
