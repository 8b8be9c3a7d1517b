using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace TextMeshPipeline
{
    /// <summary>
    /// Reads a plain text mesh: 'v x y z' lines give positions, 'f a b c' lines give triangles by
    /// 1-based position index, wound so that their normals face out. Texture coordinates are the
    /// position's x and y moved into 0 to 1 for a unit square about the origin.
    /// </summary>
    [ContentImporter(".tmesh", DisplayName = "Text Mesh Importer", DefaultProcessor = "ModelProcessor")]
    public class TextMeshImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            MeshBuilder builder = MeshBuilder.StartMesh(Path.GetFileNameWithoutExtension(filename));
            builder.SetMaterial(new BasicMaterialContent());
            int normals = builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal(0));
            int textureCoordinates = builder.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));

            List<Vector3> positions = new List<Vector3>();
            foreach (string line in File.ReadAllLines(filename))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 4) { continue; }
                if (parts[0] == "v")
                {
                    Vector3 position = new Vector3(Number(parts[1]), Number(parts[2]), Number(parts[3]));
                    builder.CreatePosition(position);
                    positions.Add(position);
                }
                else if (parts[0] == "f")
                {
                    for (int i = 1; i < 4; i++)
                    {
                        int index = int.Parse(parts[i], CultureInfo.InvariantCulture) - 1;
                        builder.SetVertexChannelData(normals, Vector3.Zero);
                        builder.SetVertexChannelData(textureCoordinates, new Vector2(positions[index].X + 0.5f, 0.5f - positions[index].Y));
                        builder.AddTriangleVertex(index);
                    }
                }
            }

            MeshContent mesh = builder.FinishMesh();
            MeshHelper.CalculateNormals(mesh, true);
            return mesh;
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
