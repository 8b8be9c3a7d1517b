using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Alneren.XNA
{
    /// <summary>
    /// Draws lines as bands of triangles with BasicEffect, the way CRectangleManager draws its
    /// rectangles. There is no custom line shader, so time and the technique name change nothing.
    /// </summary>
    public class CLineManager
    {
        private GraphicsDevice myDevice;
        private BasicEffect myEffect;

        /// <summary>
        /// content is not used; only the device is needed.
        /// </summary>
        public CLineManager(GraphicsDevice device, ContentManager content)
        {
            myDevice = device;
            myEffect = new BasicEffect(device);
            myEffect.VertexColorEnabled = true;
        }

        /// <summary>
        /// thickness is the band's half-width. Each end is extended by the half-width too, so
        /// corners close and a zero-length line becomes a square dot.
        /// </summary>
        public void Draw(List<CLine> lineList, float thickness, Color color, Matrix viewMatrix, Matrix projectionMatrix, float time, string techniqueName)
        {
            if (lineList.Count == 0) { return; }

            VertexPositionColor[] vertices = new VertexPositionColor[lineList.Count * 6];
            for (int i = 0; i < lineList.Count; i++)
            {
                CLine line = lineList[i];
                float halfWidth = line.hasOwnStyle ? line.thickness : thickness;
                Color lineColor = line.hasOwnStyle ? line.color : color;

                Vector2 direction = line.to - line.from;
                direction = direction == Vector2.Zero ? Vector2.UnitX : Vector2.Normalize(direction);
                Vector2 along = direction * halfWidth;
                Vector2 across = new Vector2(-direction.Y, direction.X) * halfWidth;

                // The same corner order and winding as CRectangleManager's quad: 0-1-2 and 1-3-2.
                Vector3 corner0 = new Vector3(line.from - along - across, 0);
                Vector3 corner1 = new Vector3(line.to + along - across, 0);
                Vector3 corner2 = new Vector3(line.from - along + across, 0);
                Vector3 corner3 = new Vector3(line.to + along + across, 0);

                vertices[i * 6 + 0] = new VertexPositionColor(corner0, lineColor);
                vertices[i * 6 + 1] = new VertexPositionColor(corner1, lineColor);
                vertices[i * 6 + 2] = new VertexPositionColor(corner2, lineColor);
                vertices[i * 6 + 3] = new VertexPositionColor(corner1, lineColor);
                vertices[i * 6 + 4] = new VertexPositionColor(corner3, lineColor);
                vertices[i * 6 + 5] = new VertexPositionColor(corner2, lineColor);
            }

            myEffect.World = Matrix.Identity;
            myEffect.View = viewMatrix;
            myEffect.Projection = projectionMatrix;
            myEffect.CurrentTechnique.Passes[0].Apply();

            myDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, lineList.Count * 2);
        }
    }
}
