/*
 * Aims a camera from a position toward a stored target point. Forward is derived again each time
 * either point moves, and the view matrix is built from position, target and a separately held up
 * vector.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Alneren.XNA.Graphics
{
    public class CLookAtCamera : CCamera
    {

        private Vector3 myLookAtPosition;
        private Vector3 myPosition;
        private Vector3 myForward = Vector3.Forward;
        private Vector3 myUp = Vector3.Up;

        public CLookAtCamera(GraphicsDevice graphicsDevice, float fieldOfView, float nearPlane, float farPlane)
            : base(graphicsDevice, fieldOfView, nearPlane, farPlane)
        {
        }

        public CLookAtCamera(GraphicsDevice graphicsDevice, Viewport viewport, float fieldOfView, float nearPlane, float farPlane)
            : base(graphicsDevice, viewport, fieldOfView, nearPlane, farPlane)
        {
        }

        public override Vector3 Up
        {
            get
            {
                return myUp;
            }
        }

        public override Vector3 Forward
        {
            get
            {
                return myForward;
            }
        }

        public override Vector3 Right
        {
            get
            {
                // Up is not made perpendicular to Forward, so Right has a length equal to the sine
                // of the angle between them; with the defaults, Forward cross Up gives (1, 0, 0).
                return Vector3.Cross(Forward, Up);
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

                // Re-aiming at the stored target keeps Forward pointing at that point after the
                // camera moves.
                PrivateLookAt(LookAt);
            }
        }

        public Vector3 LookAt
        {
            get
            {
                return myLookAtPosition;
            }
            set
            {
                PrivateLookAt(value);
            }
        }

        private void PrivateLookAt(Vector3 position)
        {
            myLookAtPosition = position;

            myForward = Vector3.Normalize(position - myPosition);
            // Normalizing a zero vector gives NaN in every component, so a target placed at the
            // camera position falls back to Forward.
            if (position == myPosition)
            {
                myForward = Vector3.Forward;
            }
        }

        public void LookAtWithUp(Vector3 position, Vector3 up)
        {
            PrivateLookAt(position);

            // Up is set after aiming and stored as given, without normalizing.
            myUp = up;
        }

        public void SetForward(Vector3 forwardDirection)
        {
            // The direction becomes an absolute target, so its length does not affect Forward, and
            // moving the camera later keeps that target point rather than the direction.
            PrivateLookAt(myPosition + forwardDirection);
        }

        public override Matrix ViewMatrix
        {
            get
            {
                return Matrix.CreateLookAt(myPosition, myLookAtPosition, myUp);
            }
        }
    }
}
