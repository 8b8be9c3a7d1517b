using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Alneren.XNA.Graphics;

namespace Alneren.XNA
{
    /// <summary>
    /// Static helpers for moving, resizing, converting and testing XNA bounding boxes.
    /// </summary>
    public static class HelperBoundingBox
    {
        public static void Translate(ref BoundingBox boundingBox, Vector3 amount)
        {
            boundingBox.Min = boundingBox.Min + amount;
            boundingBox.Max = boundingBox.Max + amount;
        }
        public static BoundingBox Translate(BoundingBox boundingBox, Vector3 amount)
        {
            boundingBox.Min = boundingBox.Min + amount;
            boundingBox.Max = boundingBox.Max + amount;
            return boundingBox;
        }

        /// <summary>
        /// Gives the cube circumscribing the sphere, so it contains the sphere but is larger.
        /// </summary>
        public static void FromSphere(ref Vector3 position, ref float radius, out BoundingBox result)
        {
            Vector3 radiusV3 = new Vector3(radius, radius, radius);
            result.Min = position - radiusV3;
            result.Max = position + radiusV3;
        }

        /// <summary>
        /// True when a triangle vertex lies in or on the box, or when one of the 28 segments
        /// joining pairs of box corners crosses the triangle; the 28 include the 12 edges plus face
        /// and space diagonals.
        /// </summary>
        public static void Intersects(ref BoundingBox box, ref STriangle triangle, out bool result)
        {
            result = false;
            if (box.Contains(triangle.Zero) != ContainmentType.Disjoint)
            {
                result = true;
            }
            else if (box.Contains(triangle.One) != ContainmentType.Disjoint)
            {
                result = true;
            }
            else if (box.Contains(triangle.Two) != ContainmentType.Disjoint)
            {
                result = true;
            }
            else
            {
                Vector3[] corners = box.GetCorners();
                for (int i = 0; i < corners.Length; i++)
                {
                    for (int j = i + 1; j < corners.Length; j++)
                    {
                        Ray r = new Ray();
                        r.Position = corners[i];
                        r.Direction = HelperVector3.Direction(corners[i], corners[j]);
                        float? t;
                        triangle.Intersects(ref r, out t);
                        // Comparing squares avoids a square root; a hit counts only if it lies
                        // within the segment, not further along the ray.
                        if (t != null && ((float)t * (float)t) <= Vector3.DistanceSquared(corners[i], corners[j]))
                        {
                            result = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="BoundingBox"/> of a different size, with the same center. This method is faster than just
        /// creating an entirely new box.
        /// </summary>
        /// <param name="box">The <see cref="BoundingBox"/> to resize</param>
        /// <param name="scale">The multiplier to the size of the <see cref="BoundingBox"/>. If 2.0f then the resulting <see cref="BoundingBox"/>
        /// will be twice the size of the input. If not greater than 0.0f, then the <see cref="BoundingBox"/> will be turned inside out.</param>
        public static void Scale(ref BoundingBox box, float scale)
        {
            // Half of the box size
            Vector3 offset = (box.Max - box.Min) * 0.5f;
            // boundingBox X size * scale - boundingBox X size
            // etc
            offset *= (scale - 1f);

            // Each side moves out by half size times (scale-1); a box 2 wide with scale 3 gains 2
            // per side and becomes 6 wide.
            box.Max = box.Max + offset;
            box.Min = box.Min - offset;
        }

        /// <summary>
        /// Returns a <see cref="BoundingBox"/> of a different size, with the same center. This method is faster than just
        /// creating an entirely new box.
        /// </summary>
        /// <param name="box">The <see cref="BoundingBox"/> to resize</param>
        /// <param name="scale">The multiplier to the size of the <see cref="BoundingBox"/>. If 2.0f then the resulting <see cref="BoundingBox"/>
        /// will be twice the size of the input. If not greater than 0.0f, then the <see cref="BoundingBox"/> will be turned inside out.</param>
        public static BoundingBox Scale(BoundingBox box, float scale)
        {
            Scale(ref box, scale);
            return box;
        }

        /// <summary>
        /// Transforms all eight corners and re-fits an axis-aligned box, so rotation generally
        /// makes the result larger than the rotated box.
        /// </summary>
        public static BoundingBox Transform(BoundingBox box, Matrix transform)
        {
            Vector3[] corners = box.GetCorners();
            // Transforming in place is fine because corners is a fresh array from GetCorners.
            Vector3.Transform(corners, ref transform, corners);
            return BoundingBox.CreateFromPoints(corners);
        }

        /// <summary>
        /// Generates a random position within the a <see cref="BoundingBox"/> using <paramref name="random"/> for seeding.
        /// </summary>
        public static Vector3 RandomPositionWithin(Random random, BoundingBox box)
        {
            Vector3 result = new Vector3();
            Vector3 size = box.Max - box.Min;
            // NextDouble is in [0,1), so the result may touch Min but never reaches Max.
            result.X = (float)random.NextDouble() * size.X + box.Min.X;
            result.Y = (float)random.NextDouble() * size.Y + box.Min.Y;
            result.Z = (float)random.NextDouble() * size.Z + box.Min.Z;
            return result;
        }
    }
}
