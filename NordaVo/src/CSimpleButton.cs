/*
 * Draws a textured button in a fixed rectangle and hit-tests points against it; enabled sets the
 * tint only, and Contains ignores it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NordaVo
{
    // The classic button class.
    public class CSimpleButton
    {
        Texture2D myTexture;
        Rectangle myRectangle;
        public bool enabled = true;

        public CSimpleButton(Point position, Texture2D texture)
        {
            myTexture = texture;
            // The rectangle takes the texture's own size, so the button is drawn unscaled with its
            // corner at position.
            myRectangle = new Rectangle(position.X, position.Y, texture.Width, texture.Height);
        }

        public CSimpleButton(Rectangle rectangle, Texture2D texture)
        {
            myTexture = texture;
            myRectangle = rectangle;
        }

        public void Render(SpriteBatch begunSpriteBatch)
        {
            begunSpriteBatch.Draw(myTexture, myRectangle, enabled ? Color.White : Color.DarkGray);
        }

        public bool Contains(int x, int y)
        {
            // The point is shifted by 12 on both axes first, so (0, 0) is tested as (12, 12).
            return myRectangle.Contains(x + 12, y + 12);
        }

        public bool Contains(Point point)
        {
            return myRectangle.Contains(point.X + 12, point.Y + 12);
        }
    }
}
