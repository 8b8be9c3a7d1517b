/*
 * Reads and writes the pixels of an XNA Texture2D on the CPU: it fills rectangles or single
 * pixels, copies regions into a row-major CColorMatrix and writes them back, forces alpha to
 * opaque, and runs 4-connected flood fills. FloodFill and FloodFillBoundary both load the whole
 * texture into a CColorMatrix and use CPointList as their queue of points still to expand.
 * FloodFill recolors the copy and uploads it with one SetData call, while FloodFillBoundary only
 * measures the region. Methods that write first clear sampler slot 0, so the texture is not bound
 * there while SetData runs.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alneren.XNA
{
    public static class HelperTexture2D
    {
        public static void Set(Texture2D texture, Rectangle rectangle, Color color)
        {
            // XNA throws if SetData targets a texture that is currently set on the device; only
            // slot 0 is cleared here.
            texture.GraphicsDevice.Textures[0] = null;
            
            // Builds a row-major buffer holding one copy of the color per pixel; for example, a
            // 3x2 rectangle gives 6 entries, all written to mip level 0.
            Color[] colors = new Color[rectangle.Width * rectangle.Height];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = color;
            }

            texture.SetData(
                0, 
                rectangle, 
                colors, 
                0, 
                rectangle.Width * rectangle.Height);
        }

        /// <summary>
        /// A single pixel is filled as a 1x1 rectangle, so each call allocates and uploads a
        /// one-element array.
        /// </summary>
        public static void Set(Texture2D texture, int x, int y, Color color)
        {
            Set(texture, new Rectangle(x, y, 1, 1), color);
        }
        
        /// <summary>
        /// Writes the matrix back with its top-left corner at (x, y); the target rectangle takes
        /// its size from the matrix's width and height.
        /// </summary>
        public static void Set(Texture2D setTo, CColorMatrix setFrom, int x, int y)
        {
            setTo.GraphicsDevice.Textures[0] = null;

            Rectangle rect = new Rectangle(x, y, setFrom.Width, setFrom.Height);
            setTo.SetData(0, rect, setFrom.Colors, 0, setFrom.Width * setFrom.Height);
        }

        /// <summary>
        /// Reads one pixel from mip level 0 by asking for a 1x1 rectangle.
        /// </summary>
        public static Color Get(Texture2D texture, int x, int y)
        {
            Rectangle rect = new Rectangle(x, y, 1, 1);
            Color[] c = new Color[1];
            texture.GetData(0, rect, c, 0, 1);

            return c[0];
        }

        /// <summary>
        /// The returned matrix's [x, y] matches array index y*Width+x, relative to the rectangle's
        /// corner.
        /// </summary>
        public static CColorMatrix Get(Texture2D texture, Rectangle rectangle)
        {
            Color[] colors = new Color[rectangle.Width * rectangle.Height];
            
            texture.GetData(0, rectangle, colors, 0, colors.Length);

            return new CColorMatrix(rectangle.Width, rectangle.Height, colors);
        }

        /// <summary>
        /// Gives the new color to every pixel that is 4-connected to (x, y) and has the same color
        /// as that start pixel.
        /// </summary>
        public static void FloodFill(Texture2D texture, int x, int y, Color color)
        {
            Color initialColor = HelperTexture2D.Get(texture, x, y);
            // Without this early return, recolored pixels would still match the sought color and
            // keep being queued again after leaving open, so the loop would never end.
            if (initialColor == color)
            {
                return;
            }

            Rectangle wholeTexture = new Rectangle(0, 0, texture.Width, texture.Height);
            CColorMatrix colors = HelperTexture2D.Get(texture, wholeTexture);

            Point start = new Point(x, y);
            // This is the color a neighbour must have to be filled; it equals initialColor, read
            // again from the copy.
            Color findColor = colors[x, y];

            // flood fill
            CPointList open = new CPointList();

            // Pixels are recolored as soon as they are queued, so a pixel that has been processed
            // no longer matches findColor and is not queued again. For this reason no closed list
            // is needed here, unlike in FloodFillBoundary.
            colors[start.X, start.Y] = color;
            open.Add(start);

            while (open.Count > 0)
            {
                // open[0] walks the dictionary and takes the first value it enumerates; the filled
                // area does not depend on which queued point comes out first.
                Point point = open[0];
                open.Remove(point);

                FloodFill_Expand(colors, new Point(point.X - 1, point.Y), open, findColor, color);
                FloodFill_Expand(colors, new Point(point.X + 1, point.Y), open, findColor, color);
                FloodFill_Expand(colors, new Point(point.X, point.Y - 1), open, findColor, color);
                FloodFill_Expand(colors, new Point(point.X, point.Y + 1), open, findColor, color);
            }

            // The whole modified copy is uploaded at (0, 0) in a single SetData call.
            HelperTexture2D.Set(texture, colors, 0, 0);
        }

        /// <summary>
        /// Queues a neighbour only when it lies inside the matrix and still has the sought color,
        /// and recolors it at once; for example, the (-1, 0) neighbour of (0, 0) fails the bounds
        /// check.
        /// </summary>
        private static void FloodFill_Expand(CColorMatrix matrix, Point point, CPointList open, Color following, Color color)
        {
            if (point.X < 0 || point.Y < 0 || point.X >= matrix.Width || point.Y >= matrix.Height)
            {
                return;
            }

            Color c = matrix[point.X, point.Y];

            if (c != following)
            {
                return;
            }

            if (open.Contains(point))
            {
                return;
            }
            
            matrix[point.X, point.Y] = color;

            open.Add(point);
        }

        /// <summary>
        /// Returns the smallest rectangle that covers every pixel 4-connected to (x, y) with the
        /// same color, and leaves the texture unchanged. min and max are inclusive, which is why 1
        /// is added: a region spanning x 2..5 gives width 4.
        /// </summary>
        public static Rectangle FloodFillBoundary(Texture2D texture, int x, int y)
        {
            Rectangle wholeTexture = new Rectangle(0, 0, texture.Width, texture.Height);
            CColorMatrix colors = HelperTexture2D.Get(texture, wholeTexture);

            Point point = new Point(x, y);
            Point min = new Point(x, y);
            Point max = new Point(x, y);
            Color c;

            c = colors[x, y];

            // flood fill
            CPointList open = new CPointList();
            // Nothing is recolored here, so processed points go into closed to stop them being
            // queued again after they leave open.
            CPointList closed = new CPointList();

            open.Add(point);

            while (open.Count > 0)
            {
                Point p = open[0];
                open.Remove(p);
                closed.Add(p);

                // min and max start at (x, y) and widen to the most extreme coordinates of the
                // processed points.
                if (p.X < min.X) { min.X = p.X; }
                if (p.Y < min.Y) { min.Y = p.Y; }

                if (p.X > max.X) { max.X = p.X; }
                if (p.Y > max.Y) { max.Y = p.Y; }

                FloodFillBoundary_Expand(colors, new Point(p.X - 1, p.Y), open, closed, c);
                FloodFillBoundary_Expand(colors, new Point(p.X + 1, p.Y), open, closed, c);
                FloodFillBoundary_Expand(colors, new Point(p.X, p.Y - 1), open, closed, c);
                FloodFillBoundary_Expand(colors, new Point(p.X, p.Y + 1), open, closed, c);
            }

            return new Rectangle(min.X, min.Y, max.X - min.X + 1, max.Y - min.Y + 1);
        }

        /// <summary>
        /// Queues an in-bounds neighbour that has the region's color, unless it is already in open
        /// or in closed.
        /// </summary>
        private static void FloodFillBoundary_Expand(CColorMatrix matrix, Point point, CPointList open, CPointList closed, Color following)
        {
            if (point.X < 0 || point.Y < 0 || point.X >= matrix.Width || point.Y >= matrix.Height)
            {
                return;
            }

            Color c = matrix[point.X, point.Y];

            if (c != following)
            {
                return;
            }

            if (open.Contains(point))
            {
                return;
            }

            if (closed.Contains(point))
            {
                return;
            }

            open.Add(point);
        }

        /// <summary>
        /// A set of points keyed by one long, so Contains and Remove are dictionary lookups.
        /// </summary>
        private class CPointList
        {
            /// <summary>
            /// Dictionary.Add throws on a duplicate key, so callers check Contains before they add
            /// a point.
            /// </summary>
            internal void Add(Point point)
            {
                myItems.Add(Key(point), point);
            }

            internal bool Remove(Point point)
            {
                return myItems.Remove(Key(point));
            }

            internal void Clear()
            {
                myItems.Clear();
            }

            internal int Count
            {
                get
                {
                    return myItems.Count;
                }
            }

            internal bool Contains(Point point)
            {
                return myItems.ContainsKey(Key(point));
            }

            private static long Key(Point point)
            {
                // Packs y and x into one long: (3, 2) gives 2*21474836+3 = 42949675. Non-negative
                // points get distinct keys as long as x stays below the multiplier.
                return point.Y * 21474836L + point.X;
            }

            private Dictionary<long, Point> myItems = new Dictionary<long, Point>();

            /// <summary>
            /// Walks the dictionary values in enumeration order until it reaches the index-th one,
            /// so each lookup takes time proportional to the index.
            /// </summary>
            internal Point this[int index]
            {
                get
                {
                    if (index < 0 || index >= this.Count) { throw new IndexOutOfRangeException(); }

                    int count = 0;
                    foreach (Point o in myItems.Values)
                    {
                        if (count == index) { return o; }
                        count++;
                    }

                    throw new ArgumentException("Could not find index.");
                }
            }
        }

        /// <summary>
        /// Pairs a row-major color array with its dimensions. It keeps the caller's array rather
        /// than a copy, so writes through the indexer change that same array.
        /// </summary>
        public class CColorMatrix
        {
            private int myWidth;
            private int myHeight;
            private Color[] myColors;
            
            public CColorMatrix(int width, int height, Color[] colors)
            {
                myWidth = width;
                myHeight = height;
                myColors = colors;
            }

            public int Width
            {
                get
                {
                    return myWidth;
                }
            }

            public int Height
            {
                get
                {
                    return myHeight;
                }
            }

            /// <summary>
            /// Maps (x, y) to y*width+x; for example, in a 4-wide matrix (1, 2) is element 9.
            /// Coordinates are not range-checked here; the flood-fill helpers check bounds before
            /// they index.
            /// </summary>
            internal Color this[int x, int y]
            {
                get
                {
                    return myColors[y * myWidth + x];
                }
                set
                {
                    myColors[y * Width + x] = value;
                }
            }

            internal Color[] Colors
            {
                get
                {
                    return myColors;
                }
            }
        }

        public static void RemoveAlpha(Texture2D texture)
        {
            Color[] colors = new Color[texture.Width * texture.Height];
            texture.GetData(colors);

            for (int i = 0; i < colors.Length; i++)
            {
                // Setting A on the array element changes the struct in place; the RGB values stay
                // as stored.
                colors[i].A = 255;
            }

            // The slot is cleared just before the write, as in Set.
            texture.GraphicsDevice.Textures[0] = null;
            texture.SetData(colors);
        }

        /// <summary>
        /// Fills every pixel by passing a rectangle the size of the whole texture to the rectangle
        /// overload of Set.
        /// </summary>
        public static void Clear(Texture2D texture, Color color)
        {
            Set(
                texture, 
                new Rectangle(
                    0, 
                    0, 
                    texture.Width, 
                    texture.Height), 
                color);
        }

    }
}
