using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Alneren.XNA.Input
{
    /// <summary>
    /// Holds this frame's and last frame's mouse state so clicks can be detected as edges.
    /// </summary>
    public class CMouseStates
    {
        public MouseState current;
        public MouseState previous;

        public void Update(MouseState newCurrent)
        {
            previous = current;
            current = newCurrent;
        }

        /// <summary>
        /// True only on the frame the left button goes from up to down.
        /// </summary>
        public bool WasLeftButtonClicked
        {
            get { return previous.LeftButton == ButtonState.Released && current.LeftButton == ButtonState.Pressed; }
        }

        public Point PointPosition
        {
            get { return new Point(current.X, current.Y); }
        }

        public Vector2 Vector2Position
        {
            get { return new Vector2(current.X, current.Y); }
        }
    }
}
