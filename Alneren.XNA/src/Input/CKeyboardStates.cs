using Microsoft.Xna.Framework.Input;

namespace Alneren.XNA.Input
{
    /// <summary>
    /// Holds this frame's and last frame's keyboard state so presses can be detected as edges.
    /// </summary>
    public class CKeyboardStates
    {
        public KeyboardState current;
        public KeyboardState previous;

        public void Update(KeyboardState newCurrent)
        {
            previous = current;
            current = newCurrent;
        }

        public bool WasJustPressed(Keys key)
        {
            return previous.IsKeyUp(key) && current.IsKeyDown(key);
        }
    }
}
