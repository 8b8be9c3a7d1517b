/*
 * Reads a viewport's title-safe rectangle and its midpoint; X 10 and Width 100 give centre X 60.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alneren.XNA
{
    public static class HelperViewport
    {
        public static Rectangle TitleSafeArea(Viewport viewport)
        {
            return viewport.TitleSafeArea;
        }

        public static Vector2 TitleSafeAreaCenter(Viewport viewport)
        {
            Rectangle area = viewport.TitleSafeArea;
            return new Vector2(area.X + area.Width * 0.5f, area.Y + area.Height * 0.5f);
        }
    }
}
