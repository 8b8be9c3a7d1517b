/*
 * Builds a rotation turning Vector3.Forward onto a direction, which must be unit length for the
 * Acos angle.
 */
using System;
using Microsoft.Xna.Framework;

namespace Alneren.XNA
{
    public static class HelperMatrix
    {
        public static Matrix FromDirection(Vector3 direction)
        {
            float angle = (float) Math.Acos(Vector3.Dot(Vector3.Forward, direction));

            Vector3 axis = Vector3.Normalize(Vector3.Cross(Vector3.Forward, direction));

            // A direction parallel to Forward gives a NaN axis, so Left serves instead.
            if (float.IsNaN(axis.X))
            {
                axis = Vector3.Left;
            }

            return Matrix.CreateFromAxisAngle(axis, angle);
        }
    }
}
