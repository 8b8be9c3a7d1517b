/*
 * Keeps a list of particles that share one texture, ticks them each update and draws them all with
 * one textured triangle-list call. Add gives each particle a reference back to this system, and
 * CParticle_Remove takes a particle out of the list. Render rebuilds the whole vertex array from
 * current positions and sizes on every call, so nothing is cached between frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alneren.XNA.Graphics;

namespace Alneren.XNA
{
    /// <summary>
    /// The particles that share one texture, each drawn as a quad of its size facing the camera.
    /// </summary>
    public class CParticleSystem
    {
        private Texture2D myTexture;
        private BasicEffect myEffect;
        private List<CParticle> myParticles = new List<CParticle>();

        public CParticleSystem(Texture2D texture)
        {
            myTexture = texture;
            // The effect is made on the texture's device with texturing and no vertex colour, so
            // each vertex carries only a position and a texture coordinate.
            myEffect = new BasicEffect(texture.GraphicsDevice);
            myEffect.TextureEnabled = true;
            myEffect.Texture = texture;
        }

        public void Add(CParticle particle)
        {
            // The back-reference is set before the particle joins the list.
            particle.ParticleSystem = this;
            myParticles.Add(particle);
        }

        /// <summary>
        /// Walks the list backwards, since a particle may dispose itself while it ticks.
        /// </summary>
        public void Tick()
        {
            // With a backwards walk, removing slot i only shifts slots that were already ticked,
            // so no particle is skipped.
            for (int i = myParticles.Count - 1; i >= 0; i--)
            {
                myParticles[i].Tick();
            }
        }

        public void Render(CCamera camera)
        {
            // With no particles the method returns before touching the effect or the device.
            if (myParticles.Count == 0) { return; }

            // The inverse view holds the camera's own right and up axes in world space.
            Matrix cameraWorld = Matrix.Invert(camera.ViewMatrix);
            VertexPositionTexture[] vertices = new VertexPositionTexture[myParticles.Count * 6];
            for (int i = 0; i < myParticles.Count; i++)
            {
                CParticle particle = myParticles[i];
                // Each half-extent runs along a camera axis: a particle of size (2, 4) gets
                // corners 1 unit left and right and 2 units up and down, a 2 by 4 quad that always
                // faces the camera.
                Vector3 right = cameraWorld.Right * particle.size.X * 0.5f;
                Vector3 up = cameraWorld.Up * particle.size.Y * 0.5f;

                // Texture coordinates run from (0, 0) at the top left to (1, 1) at the bottom
                // right, so the texture's top row shows at the quad's top.
                VertexPositionTexture topLeft = new VertexPositionTexture(particle.position - right + up, new Vector2(0, 0));
                VertexPositionTexture topRight = new VertexPositionTexture(particle.position + right + up, new Vector2(1, 0));
                VertexPositionTexture bottomLeft = new VertexPositionTexture(particle.position - right - up, new Vector2(0, 1));
                VertexPositionTexture bottomRight = new VertexPositionTexture(particle.position + right - up, new Vector2(1, 1));

                // Two triangles share the topRight to bottomLeft diagonal, six vertices per
                // particle, which is why the draw call asks for Count * 2 primitives.
                vertices[i * 6 + 0] = topLeft;
                vertices[i * 6 + 1] = topRight;
                vertices[i * 6 + 2] = bottomLeft;
                vertices[i * 6 + 3] = topRight;
                vertices[i * 6 + 4] = bottomRight;
                vertices[i * 6 + 5] = bottomLeft;
            }

            // World is identity because the corners above are already in world space.
            myEffect.World = Matrix.Identity;
            myEffect.View = camera.ViewMatrix;
            myEffect.Projection = camera.ProjectionMatrix;
            myEffect.CurrentTechnique.Passes[0].Apply();

            myTexture.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, myParticles.Count * 2);
        }

        internal void CParticle_Remove(CParticle particle)
        {
            // List.Remove drops the first matching entry and does nothing if the particle is not
            // listed.
            myParticles.Remove(particle);
        }
    }
}
