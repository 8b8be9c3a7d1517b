/*
 * Draws solid-colored rectangles through a BasicEffect by reusing one unit quad. The constructor
 * builds the quad's vertex and index buffers once. Each Draw call binds those buffers to the
 * device, turns the quad into the requested rectangle with a scale-then-translate world matrix,
 * and applies the first pass of the chosen technique. It then issues one indexed draw of two
 * triangles, overwriting the device's vertex buffer and index bindings every time.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Alneren.XNA.Graphics;

namespace Alneren.XNA
{
    public class CRectangleManager
    {
        private const Int32 myNumberOfVertices = 4;
        private const Int32 myNumberOfIndices = 6;
        private const Int32 myNumberOfPrimitives = 2;

        private GraphicsDevice myDevice;
        private BasicEffect myEffect;
        private VertexBuffer myVertexBuffer;
        private IndexBuffer myIndexBuffer;
        private VertexDeclaration myVertexDeclaration;


        public CRectangleManager(GraphicsDevice device, ContentManager content)
        {
            myDevice = device;
            myEffect = new BasicEffect(device);
            CreateMesh();
        }

        private void CreateMesh()
        {
            short[] indices = new short[myNumberOfIndices];
            VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[myNumberOfVertices];

            // The quad spans 0 to 1 in X and Y at Z = 0, with every normal along +Z, so scaling it
            // by a rectangle's size covers exactly that rectangle; each texture coordinate holds
            // the position's X and Y in swapped order, for example (1,0,0) gets (0,1).
            vertices[0] = new VertexPositionNormalTexture(new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector2(0, 0));
            vertices[1] = new VertexPositionNormalTexture(new Vector3(1f, 0, 0), new Vector3(0, 0, 1), new Vector2(0, 1));
            vertices[2] = new VertexPositionNormalTexture(new Vector3(0, 1f, 0), new Vector3(0, 0, 1), new Vector2(1, 0));
            vertices[3] = new VertexPositionNormalTexture(new Vector3(1f, 1f, 0), new Vector3(0, 0, 1), new Vector2(1, 1));


            // Triangles (0,1,2) and (1,3,2) share the diagonal between corners 1 and 2 and run the
            // same way around the quad.
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 2;
            indices[3] = 1;
            indices[4] = 3;
            indices[5] = 2;

            myVertexBuffer = new VertexBuffer(myDevice, typeof(VertexPositionNormalTexture), myNumberOfVertices, BufferUsage.None);
            myVertexBuffer.SetData<VertexPositionNormalTexture>(vertices);

            myVertexDeclaration = VertexPositionNormalTexture.VertexDeclaration;
            myIndexBuffer = new IndexBuffer(myDevice, IndexElementSize.SixteenBits, myNumberOfIndices, BufferUsage.None);
            myIndexBuffer.SetData<short>(indices);
        }

        public void Draw(Rectangle rectangle, Color color, Matrix viewMatrix, Matrix projectionMatrix, float time, string techniqueName)
        {
            // A null name selects the effect's first technique; only pass 0 of the chosen
            // technique is applied.
            if (techniqueName == null)
                myEffect.CurrentTechnique = myEffect.Techniques[0];
            else
                myEffect.CurrentTechnique = myEffect.Techniques[techniqueName];

            EffectPass pass = myEffect.CurrentTechnique.Passes[0];

            myDevice.SetVertexBuffer(myVertexBuffer);
            myDevice.Indices = myIndexBuffer;

            // Scale runs before translation, so the unit quad is stretched to the rectangle's size
            // and then moved to its corner: for Rectangle(10, 20, 30, 40) the corner (1,1,0)
            // becomes (30,40,0) and then (40,60,0).
            Matrix presetMatrix = Matrix.CreateScale(
                rectangle.Width,
                rectangle.Height,
                1f) *
                Matrix.CreateTranslation(
                rectangle.X,
                rectangle.Y,
                0f);

            // Alpha maps the byte range 0–255 to 0–1 (A = 128 gives about 0.502); DiffuseColor
            // takes only the RGB part of the color.
            myEffect.Alpha = (float)color.A / 255;
            myEffect.DiffuseColor = color.ToVector3();
            myEffect.World = presetMatrix;
            myEffect.View = viewMatrix;
            myEffect.Projection = projectionMatrix;
            // Apply has to follow the parameter assignments so the draw below uses the new
            // matrices and color.
            pass.Apply();

            myDevice.DrawIndexedPrimitives(
                PrimitiveType.TriangleList,
                0,
                0,
                myNumberOfVertices,
                0,
                myNumberOfPrimitives);
        }
    }
}
