using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Alneren.XNA.Graphics;

namespace Alneren.XNA
{
    /// <summary>
    /// Static drawing helpers. Initialize must run once with the game before any draw call, because
    /// every method reads the fields it sets.
    /// </summary>
    public static class HelperDrawing
    {
        #region Fields

        private static CModel my3DLine;
        private static CModel my3DRectangle;

        private static BasicEffect myEffect;

        public static SpriteBatch spriteBatch;
        private static SpriteBatch myFontSpriteBatch;

        public static SpriteFont fontArial;

        public static CLineManager myLineManager;
        private static CRectangleManager myRectangleManager;

        private static CGame myGame;

        #endregion

        #region Methods

        public static void Initialize(CGame game)
        {
            // Later calls return at once, so the first game passed in stays bound for the life of
            // the process.
            if (Initialized) { return; }

            myGame = game;

            // The model assignments come first because Initialized tests my3DLine. If a later load
            // throws, Initialized already reports true.
            my3DLine = new CModel(game.Content.Load<Model>(@"Alneren.XNA\Models\Sizeable Cylinder"));
            my3DRectangle = new CModel(game.Content.Load<Model>(@"Alneren.XNA\Models\Sizeable Rectangle"));

            myEffect = new BasicEffect(game.GraphicsDevice);

            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            myFontSpriteBatch = new SpriteBatch(game.GraphicsDevice);

            fontArial = game.Content.Load<SpriteFont>(@"Alneren.XNA\SpriteFonts\Arial");

            myLineManager = new CLineManager(game.GraphicsDevice, game.Content);
            myRectangleManager = new CRectangleManager(game.GraphicsDevice, game.Content);
        }

        #endregion

        #region Properties

        /// <summary>
        /// This becomes true only inside Initialize and never reverts to false.
        /// </summary>
        public static bool Initialized { get { return my3DLine != null; } }

        #endregion

        #region 3D

        /// <summary>
        /// Draws a line from the given 3D point in the given direction with the given length.
        /// </summary>
        public static void Draw3DLine(Vector3 headPosition, Vector3 direction, float length, float radius, Color color, CCamera camera)
        {
            if (!Initialized) { throw new InvalidOperationException("Must initialize this HelperDrawing before using."); }

            // This changes the effect owned by the cylinder model itself, so the color and
            // disabled texture stay in place until the next call sets them again.
            BasicEffect effect = (BasicEffect)my3DLine.Meshes[0].Effects[0];
            effect.DiffuseColor = color.ToVector3();
            effect.TextureEnabled = false;

            // Matrices apply left to right. Radius scales X and Y and length scales Z, then the
            // result is turned toward the direction and moved to the head. So the cylinder's
            // length runs along its own Z axis, and swapping the order would stretch it along the
            // wrong axis.
            my3DLine.RenderNow(Matrix.CreateScale(radius, radius, length) * HelperMatrix.FromDirection(direction) * Matrix.CreateTranslation(headPosition), camera);
        }

        /// <summary>
        /// Draws a line between the two specified 3D points.
        /// </summary>
        public static void Draw3DLine(Vector3 headPosition, Vector3 tailPosition, float radius, Color color, CCamera camera)
        {
            // The direction is normalized while the unnormalized vector supplies the length. For
            // head (0,0,0) and tail (0,0,5), this gives direction (0,0,1) and length 5.
            Vector3 directionVector = tailPosition - headPosition;
            Draw3DLine(headPosition, Vector3.Normalize(directionVector), directionVector.Length(), radius, color, camera);
        }

        /// <summary>
        /// Draws a rectangle with the given parameters.
        /// </summary>
        public static void Draw3DRectangle(Vector3 position, Vector2 size, Vector3 normal, Color color, CCamera camera)
        {
            // A null texture selects the untextured branch below.
            Draw3DRectangle(position, size, normal, null, color, camera);
        }

        /// <summary>
        /// Draws a rectangle with the given parameters.
        /// </summary>
        public static void Draw3DRectangle(Vector2 size, Vector3 normal, Color color, Matrix world, CCamera camera)
        {
            Draw3DRectangle(size, normal, null, color, world, camera);
        }

        /// <summary>
        /// Draws a rectangle with the given parameters.
        /// </summary>
        public static void Draw3DRectangle(Vector3 position, Vector2 size, Vector3 normal, Texture2D texture, Color diffuse, CCamera camera)
        {
            Draw3DRectangle(size, normal, texture, diffuse, Matrix.CreateTranslation(position), camera);
        }

        /// <summary>
        /// Draws a rectangle with the given parameters.
        /// </summary>
        public static void Draw3DRectangle(Vector2 size, Vector3 normal, Texture2D texture, Color diffuse, Matrix world, CCamera camera)
        {
            if (!Initialized) { throw new InvalidOperationException("Must initialize this HelperDrawing before using."); }

            myEffect.DiffuseColor = diffuse.ToVector3();
            if (texture != null)
            {
                myEffect.TextureEnabled = true;
                myEffect.Texture = texture;
            }
            else
            {
                myEffect.TextureEnabled = false;
            }

            // The model is turned half a turn about Z, then scaled to size in its own plane, then
            // aligned with the normal, then placed by world. Scaling after the normal alignment
            // would stretch along world axes instead of the rectangle's sides.
            myEffect.World =
                Matrix.CreateRotationZ((float)Math.PI) *
                Matrix.CreateScale(size.X, size.Y, 1) *
                HelperMatrix.FromDirection(normal) *
                world;

            myEffect.Projection = camera.ProjectionMatrix;
            myEffect.View = camera.ViewMatrix;

            // This draws with the shared myEffect rather than the model's own effects. That is why
            // every call sets TextureEnabled in both branches, so a texture from an earlier call
            // is not reused.
            HelperModel.DrawModel(my3DRectangle.BaseModel, myEffect);
        }

        /// <summary>
        /// Draws a box made of lines.
        /// </summary>
        public static void DrawBoundingBox(BoundingBox box, CCamera camera, Color color, float lineRadius)
        {
            // A box has 8 corners. Every pair with i < j is joined, which gives 8*7/2 = 28 lines:
            // 12 edges, 12 face diagonals and 4 diagonals through the body.
            Vector3[] corners = box.GetCorners();
            for (int iii = 0; iii < corners.Length; iii++)
            {
                for (int jjj = iii + 1; jjj < corners.Length; jjj++)
                {
                    Draw3DLine(corners[iii], corners[jjj], lineRadius, color, camera);
                }
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Draws the given text in Arial font.
        /// </summary>
        /// <param name="text">String to be drawn</param>
        /// <param name="position">Top left corner of the text's boundary</param>
        /// <param name="color">Color of the text</param>
        /// <param name="textAlignment">Alignment of the text: left, center, or right</param>
        public static void DrawArial(string text, Vector2 position, float size, Color color, EHorizontalTextAlignment textAlignment)
        {
            DrawSpriteFont(text, position, fontArial, size, color, textAlignment);
        }

        /// <summary>
        /// Draws the given text in Arial font.
        /// </summary>
        /// <param name="text">String to be drawn</param>
        /// <param name="rectangle">Boundary of the text</param>
        /// <param name="color">Color of the text</param>
        /// <param name="textAlignment">Horizontal alignment of the text: left, center, or right</param>
        /// <param name="verticalAlignment">Vertical alignment of the text: top, center, or bottom</param>
        public static void DrawArial(string text, Rectangle rectangle, float size, Color color, EHorizontalTextAlignment textAlignment, EVerticalTextAlignment verticalAlignment)
        {
            DrawSpriteFont(text, rectangle, fontArial, size, color, textAlignment, verticalAlignment);
        }

        /// <summary>
        /// Draws the given text in Arial font.
        /// </summary>
        /// <param name="text">String to be drawn</param>
        /// <param name="position">Top left corner of the text's boundary</param>
        /// <param name="color">Color of the text</param>
        /// <param name="textAlignment">Alignment of the text: left, center, or right</param>
        public static void DrawArialWithBorder(string text, Vector2 position, float size, Color color, Color backColor, EHorizontalTextAlignment textAlignment)
        {
            DrawSpriteFontWithBorder(text, position, fontArial, size, color, backColor, textAlignment);
        }

        /// <summary>
        /// Draws the given text in Arial font.
        /// </summary>
        /// <param name="text">String to be drawn</param>
        /// <param name="rectangle">Boundary of the text</param>
        /// <param name="color">Color of the text</param>
        /// <param name="horizontalAlignment">Horizontal alignment of the text: left, center, or right</param>
        /// <param name="verticalAlignment">Vertical alignment of the text: top, center, or bottom</param>
        public static void DrawArialWithBorder(string text, Rectangle rectangle, float size, Color color, Color backColor, EHorizontalTextAlignment horizontalAlignment, EVerticalTextAlignment verticalAlignment)
        {
            DrawSpriteFontWithBorder(text, rectangle, fontArial, size, color, backColor, horizontalAlignment, verticalAlignment);
        }

        /// <summary>
        /// Replace all spaces with carriage returns until the string's width is less than or equal to the allowed width.
        /// </summary>
        public static string WordWrapText(string text, Rectangle rectangle, SpriteFont font, float fontSize)
        {
            text.Replace("\n", Convert.ToString(Convert.ToChar(10)));
            // Words are split on single spaces only, so runs of spaces produce empty words that
            // still take part in the width check.
            string[] arrayOfWords = text.Split(' ');
            string returnStr = "";
            bool isFirstWord = true;

            Vector2 lineSize = Vector2.Zero;
            float scale = ConvertFontSizeToScale(font, fontSize);

            for (int iii = 0; iii < arrayOfWords.Length; iii++)
            {
                // The candidate line is measured with the next word and a trailing space, then
                // scaled the same way the draw methods scale, so the limits are compared in
                // on-screen pixels.
                lineSize = font.MeasureString(returnStr + arrayOfWords[iii] + " ");
                lineSize *= scale;

                // When the text with the next word would be taller than the rectangle, the text
                // built so far is returned and the remaining words are dropped.
                if (lineSize.Y > rectangle.Height) { return returnStr; }

                if (lineSize.X <= rectangle.Width)
                {
                    if (returnStr.Length == 0) { returnStr = "" + arrayOfWords[iii]; }
                    else { if (!isFirstWord) { returnStr += " "; } returnStr += arrayOfWords[iii]; }
                    isFirstWord = false;
                }
                else
                {
                    // isFirstWord is true at the start of each line. A word that is too wide for a
                    // line of its own is still placed there and followed by a line break, since
                    // breaking it would not help.
                    if (isFirstWord)
                    {
                        returnStr = returnStr + arrayOfWords[iii] + "\n";
                        isFirstWord = true;
                    }
                    else
                    {
                        returnStr += "\n";
                        // The line ends and the same word is tried again on the new line. The
                        // isFirstWord branch above always moves forward, so this retry cannot loop
                        // forever.
                        iii--;
                        isFirstWord = true;
                    }
                }
            }

            return returnStr;
        }

        #region Sprite Font Methods

        /// <summary>
        /// Resizes a font so that it fits within a pre-designated height
        /// NOTE: You will probably have to fiddle with the constants to get
        /// the correct size for your font.  This is not a perfect solution.
        /// </summary>
        /// <param name="font">Font object to resize</param>
        /// <param name="desiredFontSize">Desired pixel height of the font:
        /// NOTE: Fonts are sized according to the tallest letter 
        /// so a font set to 10px might appear that size for letters like "Wj_^"
        /// but will appear smaller for letters like "abc".  This is because
        /// the differences in the height of each letter might not be constant
        /// between fonts.
        /// </param>
        /// <returns>Scaling factor to convert from default size to desired size</returns>
        private static float ConvertFontSizeToScale(SpriteFont font, float desiredFontSize)
        {
            //The following variables should be adjusted to get the "right" size for fonts.

            //Arial tall letters
            const string sizeString = "Wj_^";

            // The measured height of the tall letters, times 0.6, is treated as one font-size
            // unit. For example, a 40 pixel measure gives 24 pixels per unit, so a size of 12
            // gives scale 0.5.
            float scale = desiredFontSize / (font.MeasureString(sizeString).Y * .6f);
            // Scales within 10% of 1 snap to exactly 1, so the font is drawn at its native size.
            // For example, 0.93 becomes 1 while 0.89 is kept.
            if (Math.Abs(1 - scale) < .1) { scale = 1; }
            return scale;
        }

        /// <summary>
        /// Draws text with a Sprite Font.
        /// </summary>
        /// <param name="text">Text to write</param>
        /// <param name="position">Position of the upper left corner</param>
        /// <param name="font">Font to use</param>
        /// <param name="size">Font size</param>
        /// <param name="color">Color to draw with</param>
        /// <param name="textAlignment">Alignment of the text: left, center, or right</param>
        public static void DrawSpriteFont(string text, Vector2 position, SpriteFont font, float size, Color color, EHorizontalTextAlignment textAlignment)
        {
            // Each call runs its own Begin/End pair, so one draw here is a complete batch and must
            // not be nested inside another Begin on this batch.
            myFontSpriteBatch.Begin();
            float scale = ConvertFontSizeToScale(font, size);
            Vector2 adjustment = new Vector2(0, 0);
            Vector2 dimension = font.MeasureString(text);
            switch (textAlignment)
            {
                // The offset is taken from the unscaled width and then scaled below. For centered
                // text, a 100 pixel measure at scale 0.5 shifts the text left by 25.
                case EHorizontalTextAlignment.center: adjustment.X = dimension.X * -.5f; break;
                case EHorizontalTextAlignment.right: adjustment.X = -dimension.X; break;
            }
            adjustment *= scale;
            position += adjustment;
            // The position is truncated to whole pixels to keep glyphs aligned to the pixel grid.
            position.X = (int)(position.X);
            position.Y = (int)(position.Y);
            myFontSpriteBatch.DrawString(font, text, position, color, 0.0f, new Vector2(0.0f, 0.0f), scale, SpriteEffects.None, 0.5f);
            myFontSpriteBatch.End();
        }

        /// <summary>
        /// Draws text with a Sprite Font that is contained in the given rectangle.
        /// </summary>
        /// <param name="text">Text to write</param>
        /// <param name="rectangle">Rectangle the text is contained in</param>
        /// <param name="font">Font to use</param>
        /// <param name="size">Font size</param>
        /// <param name="color">Color to draw with</param>
        public static void DrawSpriteFont(
            string text,
            Rectangle rectangle,
            SpriteFont font,
            float size,
            Color color,
            EHorizontalTextAlignment textAlignment,
            EVerticalTextAlignment verticalAlignment)
        {
            Vector2 textTopLeft = new Vector2(rectangle.Left, rectangle.Top);
            // The vertical placement uses the measured height at the scale the text is drawn at.
            Vector2 textSize = font.MeasureString(text) * ConvertFontSizeToScale(font, size);

            switch (verticalAlignment)
            {
                case EVerticalTextAlignment.center:
                    textTopLeft.Y = rectangle.Top + rectangle.Height * .5f - textSize.Y * .5f;
                    break;

                case EVerticalTextAlignment.bottom:
                    textTopLeft.Y = rectangle.Top + rectangle.Height - textSize.Y;
                    break;
            }
            switch (textAlignment)
            {
                case EHorizontalTextAlignment.center:
                    // For center and right alignment, only the anchor moves to the rectangle's
                    // middle or right edge. The position overload then shifts the text left by its
                    // width or half its width.
                    textTopLeft.X += rectangle.Width * .5f;
                    break;

                case EHorizontalTextAlignment.right:
                    textTopLeft.X += rectangle.Width;
                    break;
            }

            DrawSpriteFont(text, textTopLeft, font, size, color, textAlignment);
        }

        /// <summary>
        /// Draws text with a Sprite Font and a border around the text.
        /// </summary>
        /// <param name="text">Text to write</param>
        /// <param name="position">Position of the upper left corner</param>
        /// <param name="font">Font to use</param>
        /// <param name="size">Font size</param>
        /// <param name="color">Text color to draw with</param>
        /// <param name="backColor">Border color to draw with</param>
        /// <param name="textAlignment">Alignment of the text: left, center, or right</param>
        public static void DrawSpriteFontWithBorder(
            string text,
            Vector2 position,
            SpriteFont font,
            float size,
            Color color,
            Color backColor,
            EHorizontalTextAlignment textAlignment)
        {
            myFontSpriteBatch.Begin();
            //scaling text to correct size
            float scale = ConvertFontSizeToScale(font, size);
            Vector2 adjustment = new Vector2(0, 0);
            Vector2 dimension = font.MeasureString(text);
            switch (textAlignment)
            {
                case EHorizontalTextAlignment.center: adjustment.X = dimension.X * -.5f; break;
                case EHorizontalTextAlignment.right: adjustment.X = -dimension.X; break;
            }
            adjustment *= scale;
            // The text is drawn four times in the border color, offset by one pixel left, right,
            // up and down, before the main color goes on top. Changing this order would cover the
            // text with its own outline.
            myFontSpriteBatch.DrawString(font, text, position + adjustment + new Vector2(-1, 0), backColor, 0.0f, new Vector2(0.0f, 0.0f), scale, SpriteEffects.None, 0.5f);
            myFontSpriteBatch.DrawString(font, text, position + adjustment + new Vector2(1, 0), backColor, 0.0f, new Vector2(0.0f, 0.0f), scale, SpriteEffects.None, 0.5f);
            myFontSpriteBatch.DrawString(font, text, position + adjustment + new Vector2(0, -1), backColor, 0.0f, new Vector2(0.0f, 0.0f), scale, SpriteEffects.None, 0.5f);
            myFontSpriteBatch.DrawString(font, text, position + adjustment + new Vector2(0, 1), backColor, 0.0f, new Vector2(0.0f, 0.0f), scale, SpriteEffects.None, 0.5f);
            myFontSpriteBatch.DrawString(font, text, position + adjustment, color, 0.0f, new Vector2(0.0f, 0.0f), scale, SpriteEffects.None, 0.5f);
            myFontSpriteBatch.End();
        }

        /// <summary>
        /// Draws text with a Sprite Font and a border around the text.
        /// </summary>
        /// <param name="text">Text to write</param>
        /// <param name="rectangle">Rectangle the text is contained in</param>
        /// <param name="font">Font to use</param>
        /// <param name="size">Font size</param>
        /// <param name="textColor">Text color to draw with</param>
        /// <param name="borderColor">Border color to draw with</param>
        public static void DrawSpriteFontWithBorder(
            string text,
            Rectangle rectangle,
            SpriteFont font,
            float size,
            Color textColor,
            Color borderColor,
            EHorizontalTextAlignment horizontalAlignment,
            EVerticalTextAlignment verticalAlignment)
        {
            Vector2 textTopLeft = new Vector2(rectangle.Left, rectangle.Top);
            // This placement is the same as the plain rectangle overload, including the vertical
            // measure being scaled.
            Vector2 textSize = font.MeasureString(text) * ConvertFontSizeToScale(font, size);

            switch (verticalAlignment)
            {
                case EVerticalTextAlignment.center:
                    textTopLeft.Y = rectangle.Top + rectangle.Height * .5f - textSize.Y * .5f;
                    break;

                case EVerticalTextAlignment.bottom:
                    textTopLeft.Y = rectangle.Top + rectangle.Height - textSize.Y;
                    break;
            }
            switch (horizontalAlignment)
            {
                case EHorizontalTextAlignment.center:
                    textTopLeft.X += rectangle.Width * .5f;
                    break;

                case EHorizontalTextAlignment.right:
                    textTopLeft.X += rectangle.Width;
                    break;
            }

            DrawSpriteFontWithBorder(text, textTopLeft, font, size, textColor, borderColor, horizontalAlignment);
        }

        #endregion

        #endregion

        #region 2D Shapes

        /// <summary>
        /// Draws an unfilled circle at the given point, with the given radius, and with the given color.
        /// </summary>
        public static void DrawCircle(Vector2 centerPoint, float radius, Color color)
        {
            DrawCircle(centerPoint, radius, 1.0f, color, "Standard");
        }

        /// <summary>
        /// Draws an unfilled circle at the given point, with the given radius, with the given line thickness, and with the given color.
        /// </summary>
        public static void DrawCircle(Vector2 centerPoint, float radius, float lineThickness, Color color)
        {
            DrawCircle(centerPoint, radius, lineThickness, color, "Standard");
        }
        /// <summary>
        /// Draws an unfilled circle at the given point, with the given radius, with the given line thickness, and with the given color.
        /// </summary>
        public static void DrawCircle(Vector2 centerPoint, float radius, float lineThickness, Color color, string technique)
        {
            DrawOval(
                new Rectangle(
                    (int)(centerPoint.X - radius),
                    (int)(centerPoint.Y - radius),
                    (int)(radius * 2.0f),
                    (int)(radius * 2.0f)),
                lineThickness,
                color,
                technique);
        }

        /// <summary>
        /// Draws an unfilled oval inside of the given rectangle with the given color.
        /// </summary>
        public static void DrawOval(Rectangle rectangle, Color color)
        {
            DrawOval(rectangle, 1.0f, color, "Standard");
        }

        /// <summary>
        /// Draws an unfilled oval inside of the given rectangle with the given line thickness and with the given color.
        /// </summary>
        public static void DrawOval(Rectangle rectangle, float lineThickness, Color color)
        {
            DrawOval(rectangle, lineThickness, color, "Standard");
        }

        /// <summary>
        /// Draws an unfilled oval inside of the given rectangle with the given line thickness and with the given color.
        /// </summary>
        public static void DrawOval(Rectangle rectangle, float lineThickness, Color color, string technique)
        {
            // The time of the last render is passed through so the line shader can animate with
            // it.
            float totalGameTime = (float)(myGame.LastRenderTime.TotalGameTime).TotalSeconds;

            // The line manager takes half-widths, so a thickness of 2 becomes 1 here. The other
            // screen-space draws halve their thickness the same way.
            lineThickness *= 0.5f;
            List<CLine> lineList = new List<CLine>();

            // The loop adds 31 segments, and the closing segment after it makes 32. For a 64 by 64
            // circle, each chord covers 11.25 degrees.
            float numSegments = 32.0f;

            float angle = 2.0f * (float)Math.PI / numSegments;
            Vector2 center = new Vector2(rectangle.Left + rectangle.Width * 0.5f, rectangle.Top + rectangle.Height * 0.5f);

            //create the polygon's line
            Vector2 pointOld;
            // The outline starts at angle zero, the rightmost point, and the closing segment
            // returns to that same point.
            Vector2 pointNew = new Vector2(center.X + rectangle.Width * 0.5f, center.Y);
            for (int iii = 1; iii < numSegments; iii++)
            {
                pointOld = pointNew;
                pointNew = new Vector2(
                    (float)(center.X + Math.Cos(iii * angle) * rectangle.Width * 0.5f),
                    (float)(center.Y + Math.Sin(iii * angle) * rectangle.Height * 0.5f));
                lineList.Add(new CLine(pointOld, pointNew));
            }
            lineList.Add(new CLine(pointNew, new Vector2(center.X + rectangle.Width * 0.5f, center.Y)));

            myLineManager.Draw(lineList, lineThickness, color, Matrix.Identity, ScreenSpaceProjectionMatrix, totalGameTime, technique);
        }

        public static void DrawRectangle(Rectangle rectangle, float thickness, Color color)
        {
            // This passes a null technique, whereas the circle, oval and line overloads pass
            // "Standard".
            DrawRectangle(rectangle, thickness, color, null);
        }
        public static void DrawRectangle(Rectangle rectangle, float thickness, Color color, string technique)
        {
            float totalGameTime = (float)(myGame.LastRenderTime.TotalGameTime).TotalSeconds;

            thickness *= 0.5f;
            List<CLine> lineList = new List<CLine>();
            lineList.Add(new CLine(new Vector2(rectangle.X, rectangle.Y), new Vector2(rectangle.Right, rectangle.Y)));
            lineList.Add(new CLine(new Vector2(rectangle.Right, rectangle.Y), new Vector2(rectangle.Right, rectangle.Bottom)));
            lineList.Add(new CLine(new Vector2(rectangle.Right, rectangle.Bottom), new Vector2(rectangle.X, rectangle.Bottom)));
            lineList.Add(new CLine(new Vector2(rectangle.X, rectangle.Bottom), new Vector2(rectangle.X, rectangle.Y)));
            myLineManager.Draw(lineList, thickness, color, Matrix.Identity, ScreenSpaceProjectionMatrix, totalGameTime, technique);
        }

        public static void DrawFilledRectangle(Rectangle rectangle, Color color)
        {
            float totalGameTime = (float)(myGame.LastRenderTime.TotalGameTime).TotalSeconds;
            // The rectangle is drawn filled by the rectangle manager, in screen space like the
            // line shapes.
            myRectangleManager.Draw(rectangle, color, Matrix.Identity, ScreenSpaceProjectionMatrix, totalGameTime, null);
        }
        #endregion

        #region Line List

        public static void DrawLineList(List<CLine> lineList, float globalThickness, Color globalColor)
        {
            float totalGameTime = (float)(myGame.LastRenderTime.TotalGameTime).TotalSeconds;
            myLineManager.Draw(lineList, globalThickness * 0.5f, globalColor, Matrix.Identity, ScreenSpaceProjectionMatrix, totalGameTime, null);
        }
        public static void DrawLineList(List<CLine> lineList, float globalThickness, Color globalColor, string technique)
        {
            float totalGameTime = (float)(myGame.LastRenderTime.TotalGameTime).TotalSeconds;
            myLineManager.Draw(lineList, globalThickness * 0.5f, globalColor, Matrix.Identity, ScreenSpaceProjectionMatrix, totalGameTime, technique);
        }

        #endregion

        #region Lines and Points

        /// <summary>
        /// Draws a line from point1 to point2 with the given thickness and color.
        /// </summary>
        public static void DrawLine(Vector2 point1, Vector2 point2, float thickness, Color color)
        {
            DrawLine(point1, point2, thickness, color, "Standard");
        }

        /// <summary>
        /// Draws a line from point1 to point2 with the given thickness and color.
        /// </summary>
        public static void DrawLine(Vector2 point1, Vector2 point2, float thickness, Color color, string technique)
        {
            // The thickness and color belong to the line itself, so the global thickness passed
            // below is 0.
            CLine line = new CLine(point1, point2, thickness * 0.5f, color);
            float totalGameTime = (float)(myGame.LastRenderTime.TotalGameTime).TotalSeconds;
            List<CLine> lineList = new List<CLine>();
            lineList.Add(line);
            myLineManager.Draw(lineList, 0.0f, color, Matrix.Identity, ScreenSpaceProjectionMatrix, totalGameTime, technique);
        }

        /// <summary>
        /// Draws a point centered at the given point with the given radius and color.
        /// </summary>
        public static void DrawPoint(Vector2 point, float radius, Color color)
        {
            // A point is a zero-length line whose thickness is twice the radius. After the halving
            // in DrawLine, the half-width equals the radius again.
            DrawLine(point, point, radius * 2.0f, color, "Standard");
        }

        /// <summary>
        /// Draws a point centered at the given point with the given radius and color.
        /// </summary>
        public static void DrawPoint(Vector2 point, float radius, Color color, string technique)
        {
            DrawLine(point, point, radius * 2.0f, color, technique);
        }

        #endregion

        #region Properties

        /// <summary>
        /// A projection matrix to position objects in Screen space.
        /// </summary>
        private static Matrix ScreenSpaceProjectionMatrix
        {
            get
            {
                // This maps pixel coordinates to clip space with Y flipped. On an 800 by 600
                // viewport, x 0 to 800 becomes -1 to 1, and y 0 to 600 becomes 1 to -1.
                float xScalar = 1.0f / (myGame.GraphicsDevice.Viewport.Width / 2.0f);
                float yScalar = 1.0f / (myGame.GraphicsDevice.Viewport.Height / 2.0f);
                return Matrix.CreateScale(xScalar, yScalar, 1.0f) * Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateTranslation(-1, 1, 0);
            }
        }

        #endregion
    }
}
