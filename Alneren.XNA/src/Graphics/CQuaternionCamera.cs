/*
 * Orients a camera with a quaternion and places it with a position. Up, Forward and Right rotate
 * the standard axes by the quaternion, and the view matrix is the inverse of the camera's
 * rotate-then-translate world transform.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Alneren.XNA.Graphics
{
    public class CQuaternionCamera : CCamera
    {
        public Quaternion myQuaternion = Quaternion.Identity;
        public Vector3 myPosition = new Vector3();

        public CQuaternionCamera(GraphicsDevice graphicsDevice, float fieldOfView, float nearPlane, float farPlane)
            : base(graphicsDevice, fieldOfView, nearPlane, farPlane)
        {
        }

        public CQuaternionCamera(GraphicsDevice graphicsDevice, Viewport viewport, float fieldOfView, float nearPlane, float farPlane)
            : base(graphicsDevice, viewport, fieldOfView, nearPlane, farPlane)
        {
        }

        public override Vector3 Up
        {
            get
            {
                return Vector3.TransformNormal(Vector3.Up, Matrix.CreateFromQuaternion(myQuaternion));
            }
        }

        public override Vector3 Forward
        {
            get
            {
                return Vector3.TransformNormal(Vector3.Forward, Matrix.CreateFromQuaternion(myQuaternion));
            }
        }

        public override Vector3 Right
        {
            get
            {
                return Vector3.TransformNormal(Vector3.Right, Matrix.CreateFromQuaternion(myQuaternion));
            }
        }

        public override Vector3 Position
        {
            get
            {
                return myPosition;
            }
            set
            {
                myPosition = value;
            }
        }

        public override Matrix ViewMatrix
        {
            get
            {
                // With identity rotation and position (0, 0, 10), the inverse moves the world by
                // (0, 0, -10).
                return Matrix.Invert(
                    Matrix.CreateFromQuaternion(myQuaternion) *
                    Matrix.CreateTranslation(myPosition));
            }
        }

        public void AddYawPitchRoll(float yaw, float pitch, float roll)
        {
            // Concatenate applies the new rotation before the existing one, so yaw, pitch and roll
            // turn about the camera's current axes; normalizing keeps the quaternion at unit
            // length over many calls.
            myQuaternion = Quaternion.Concatenate(Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll), myQuaternion);
            myQuaternion.Normalize();
        }

        public Quaternion Quaternion
        {
            get
            {
                return myQuaternion;
            }
            set
            {
                // Stored as given, without the normalizing that AddYawPitchRoll applies.
                myQuaternion = value;
            }
        }
    }
}
