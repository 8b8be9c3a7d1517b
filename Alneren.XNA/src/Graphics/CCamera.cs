/*
 * Provides a perspective camera base that caches its projection matrix and rebuilds it whenever
 * the field of view or viewport is set. Subclasses supply orientation and the view matrix;
 * Project, PickRay and BoundingFrustum combine that view with ProjectionMatrix to move between
 * world and screen space. The stored viewport stays apart from the device until ApplyViewport
 * copies it across.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Alneren.XNA.Graphics
{
    public abstract class CCamera
    {
        protected GraphicsDevice myGraphicsDevice;

        private Matrix myProjectionMatrix;
        private Viewport myViewport;

        /// <summary>
        /// Every constructor overwrites this through Initialize, so the initial value never reaches
        /// a projection.
        /// </summary>
        private float myFieldOfView = MathHelper.PiOver4;
        /// <summary>
        /// Near and far planes are set only at construction, so the projection never needs
        /// rebuilding for them.
        /// </summary>
        private float myNearPlane;
        private float myFarPlane;

        public CCamera(GraphicsDevice graphicsDevice, Viewport viewport, float fieldOfView, float nearPlane, float farPlane)
        {
            Initialize(graphicsDevice, viewport, fieldOfView, nearPlane, farPlane);
        }

        public CCamera(GraphicsDevice graphicsDevice, float fieldOfView, float nearPlane, float farPlane)
        {
            Initialize(graphicsDevice, graphicsDevice.Viewport, fieldOfView, nearPlane, farPlane);
        }

        private void Initialize(GraphicsDevice graphicsDevice, Viewport viewport, float fieldOfView, float nearPlane, float farPlane)
        {
            myGraphicsDevice = graphicsDevice;
            myNearPlane = nearPlane;
            myFarPlane = farPlane;
            myFieldOfView = fieldOfView;
            // Assigned last through the property because its setter builds the projection from the
            // field of view and planes stored just above.
            Viewport = viewport;
        }

        private void UpdateProjectionMatrix()
        {
            // The aspect ratio comes from the viewport, so a 1280 by 720 viewport gives about
            // 1.78.
            myProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(myFieldOfView, myViewport.AspectRatio, myNearPlane, myFarPlane);
        }

        public float FieldOfView
        {
            get
            {
                return myFieldOfView;
            }
            set
            {
                myFieldOfView = value;
                UpdateProjectionMatrix();
            }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return myGraphicsDevice; }
        }

        /// <summary>
        /// Setting Viewport changes only this camera's copy; call this before drawing so the device
        /// renders into the rectangle the projection was built for.
        /// </summary>
        public void ApplyViewport()
        {
            myGraphicsDevice.Viewport = myViewport;
        }

        public Viewport Viewport
        {
            get
            {
                return myViewport;
            }
            set
            {
                myViewport = value;
                UpdateProjectionMatrix();
            }
        }

        public Rectangle TitleSafeArea
        {
            get
            {
                return HelperViewport.TitleSafeArea(myViewport);
            }
        }

        public Vector2 TitleSafeAreaCenter
        {
            get
            {
                return HelperViewport.TitleSafeAreaCenter(myViewport);
            }
        }

        /// <summary>
        /// Project, PickRay and BoundingFrustum read this property rather than the field, so an
        /// override changes all of them.
        /// </summary>
        public virtual Matrix ProjectionMatrix
        {
            get
            {
                return myProjectionMatrix;
            }
        }

        public BoundingFrustum BoundingFrustum
        {
            get
            {
                return new BoundingFrustum(ViewMatrix * ProjectionMatrix);
            }
        }

        public Vector3 Project(Vector3 projecting)
        {
            Vector3 result = myViewport.Project(projecting,
                               ProjectionMatrix,
                               ViewMatrix,
                               Matrix.Identity);

            // Subtracting the viewport origin makes the result relative to the viewport's
            // top-left, so with X at 640 a point at 700 comes out as 60; Z is left as depth.
            result.X -= myViewport.X;
            result.Y -= myViewport.Y;

            return result;
        }

        public Vector2 ProjectToVector2(Vector3 projecting)
        {
            Vector3 projected = Project(projecting);

            return new Vector2(projected.X, projected.Y);
        }

        public Ray PickRay(Point cursorPosition)
        {
            // Unprojecting the cursor at depth 0 and 1 gives points on the near and far planes;
            // the cursor is used as given, with no viewport offset added, unlike the offset
            // Project removes.
            Vector3 start = myViewport.Unproject(new Vector3(cursorPosition.X, cursorPosition.Y, 0), ProjectionMatrix, ViewMatrix, Matrix.Identity);
            Vector3 end = myViewport.Unproject(new Vector3(cursorPosition.X, cursorPosition.Y, 1), ProjectionMatrix, ViewMatrix, Matrix.Identity);

            Vector3 direction = end - start;
            direction.Normalize();

            return new Ray(start, direction);
        }

        public abstract Vector3 Up { get; }
        public abstract Vector3 Forward { get; }
        public abstract Vector3 Right { get; }

        public float NearPlane
        {
            get { return myNearPlane; }
        }

        public float FarPlane
        {
            get { return myFarPlane; }
        }

        public abstract Vector3 Position
        {
            get;
            set;
        }

        public abstract Matrix ViewMatrix
        {
            get;
        }
    }
}
