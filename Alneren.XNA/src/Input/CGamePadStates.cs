/*
 * Keeps the last two gamepad snapshots so presses can be detected as edges. Update, called once
 * per frame, shifts current into previous; a button counts as just pressed when up in previous and
 * down in current, and each direction accepts either the D-pad or the left stick.
 */
using Microsoft.Xna.Framework.Input;

namespace Alneren.XNA.Input
{
    public class CGamePadStates
    {
        /// <summary>
        /// Until Update has run twice, previous holds the struct's default value rather than a real
        /// reading.
        /// </summary>
        public GamePadState current;
        public GamePadState previous;

        /// <summary>
        /// The ref overload avoids copying the state struct; calling Update twice with the same
        /// reading makes previous equal current, so no button reports just pressed.
        /// </summary>
        public void Update(ref GamePadState newCurrent)
        {
            previous = current;
            current = newCurrent;
        }

        public void Update(GamePadState newCurrent)
        {
            Update(ref newCurrent);
        }

        public bool WasJustPressed(Buttons button)
        {
            return previous.IsButtonUp(button) && current.IsButtonDown(button);
        }

        public bool WasUpJustPressed
        {
            get
            {
                return WasJustPressed(Buttons.DPadUp) || WasJustPressed(Buttons.LeftThumbstickUp);
            }
        }

        public bool IsUpPressed
        {
            get { return current.IsButtonDown(Buttons.DPadUp) || current.IsButtonDown(Buttons.LeftThumbstickUp); }
        }

        public bool WasDownJustPressed
        {
            get
            {
                return WasJustPressed(Buttons.DPadDown) || WasJustPressed(Buttons.LeftThumbstickDown);
            }
        }

        public bool IsDownPressed
        {
            get { return current.IsButtonDown(Buttons.DPadDown) || current.IsButtonDown(Buttons.LeftThumbstickDown); }
        }

        public bool WasLeftJustPressed
        {
            get
            {
                return WasJustPressed(Buttons.DPadLeft) || WasJustPressed(Buttons.LeftThumbstickLeft);
            }
        }

        public bool IsLeftPressed
        {
            get { return current.IsButtonDown(Buttons.DPadLeft) || current.IsButtonDown(Buttons.LeftThumbstickLeft); }
        }

        public bool WasRightJustPressed
        {
            get
            {
                return WasJustPressed(Buttons.DPadRight) || WasJustPressed(Buttons.LeftThumbstickRight);
            }
        }

        public bool IsRightPressed
        {
            get { return current.IsButtonDown(Buttons.DPadRight) || current.IsButtonDown(Buttons.LeftThumbstickRight); }
        }
    }
}
