/*
 * Static helpers for XNA Models. They draw a model with a camera or with a temporary override
 * effect, merge mesh bounding spheres, and resolve a bone's absolute transform by walking up its
 * parents. They also read vertex positions and 16-bit indices back out of the GPU buffers. CModel
 * relies on the two extract methods for its Vertices, Indices and bounds.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Alneren.XNA.Graphics;


namespace Alneren.XNA
{
    public static class HelperModel
    {
        /// <summary>
        /// Every mesh gets the same world matrix, with no bone transform applied; each effect has
        /// to be a BasicEffect or the cast throws.
        /// </summary>
        public static void DrawModel(CCamera camera, Model model, Matrix world)
        {
            for (int i = 0; i < model.Meshes.Count; i++)
            {
                ModelMesh mesh = model.Meshes[i];
                for (int j = 0; j < mesh.Effects.Count; j++)
                {
                    BasicEffect basicEffect = (BasicEffect)mesh.Effects[j];
                    basicEffect.World = world;
                    basicEffect.View = camera.ViewMatrix;
                    basicEffect.Projection = camera.ProjectionMatrix;
                }
                mesh.Draw();
            }
        }
        /// <summary>
        /// Each part's effect is saved, replaced for the draw and then restored by position; the
        /// list is cleared per mesh so index j matches the i used when saving.
        /// </summary>
        public static void DrawModel(Model model, Effect effect)
        {
            List<Effect> effects = new List<Effect>();
            foreach (ModelMesh mesh in model.Meshes)
            {
                int i;
                for (i = 0; i < mesh.MeshParts.Count; i++)
                {
                    effects.Add(mesh.MeshParts[i].Effect);
                    mesh.MeshParts[i].Effect = effect;
                }
                mesh.Draw();
                for (int j = 0; j < mesh.MeshParts.Count; j++)
                {
                    mesh.MeshParts[j].Effect = effects[j];
                }
                effects.Clear();
            }
        }
        public static BoundingSphere CreateBoundingSphere(Model model)
        {
            // With no meshes this default sphere, center zero and radius zero, is returned;
            // otherwise the first mesh's sphere seeds the merge.
            BoundingSphere result = new BoundingSphere();
            for (int i = 0; i < model.Meshes.Count; i++)
            {
                if (i == 0)
                {
                    result = model.Meshes[i].BoundingSphere;
                }
                else
                {
                    result = BoundingSphere.CreateMerged(result, model.Meshes[i].BoundingSphere);
                }
            }
            return result;
        }
        public static Matrix GetAbsoluteTransform(ModelBone bone)
        {
            if (bone == null)
            {
                return Matrix.Identity;
            }
            else
            {
                // Local transform times the parent's absolute one, in XNA's row-vector order so
                // the child's own transform applies first: a child translation of (1,0,0) under a
                // parent scale of 2 sends the origin to (2,0,0). The null parent above the root
                // ends the recursion with identity.
                return bone.Transform * GetAbsoluteTransform(bone.Parent);
            }
        }

        public static void ExtractModelMeshPartVertices(Model model, ModelMesh mesh, ModelMeshPart meshPart, List<Vector3> vertices)
        {
            // only supports vertexDeclarations that have Position as a Vector3
            VertexDeclaration vertexDeclaration = meshPart.VertexBuffer.VertexDeclaration;
            VertexElement[] vertexElements = vertexDeclaration.GetVertexElements();
            // When no element matches, positionElement keeps its default value and the check below
            // rejects it.
            VertexElement positionElement = new VertexElement();
            foreach (VertexElement element in vertexElements)
            {
                if (element.VertexElementUsage == VertexElementUsage.Position
                    && element.VertexElementFormat == VertexElementFormat.Vector3)
                {
                    positionElement = element;
                    break;
                }
            }
            if (positionElement.VertexElementUsage != VertexElementUsage.Position
                || positionElement.VertexElementFormat != VertexElementFormat.Vector3)
            {
                throw new Exception("Model uses unsupported vertex format!");
            }
            Vector3[] vertexData = new Vector3[meshPart.NumVertices];
            // Reading starts at the part's first vertex plus the position's offset inside a vertex
            // and steps one stride per vertex: stride 32, position offset 12 and VertexOffset 10
            // start at byte 332, then 364, and so on.
            meshPart.VertexBuffer.GetData<Vector3>(
                meshPart.VertexOffset * vertexDeclaration.VertexStride + positionElement.Offset,
                vertexData, 0, meshPart.NumVertices, vertexDeclaration.VertexStride);
            Matrix absoluteTransform = GetAbsoluteTransform(mesh.ParentBone);
            Vector3.Transform(vertexData, ref absoluteTransform, vertexData);
            vertices.AddRange(vertexData);
        }
        public static void ExtractModelMeshPartIndices(ModelMeshPart meshPart, List<short> indices)
        {
            if (meshPart.IndexBuffer.IndexElementSize != IndexElementSize.SixteenBits)
            {
                throw new Exception("Model uses 32-bit indices, which are not supported.");
            }
            // PrimitiveCount * 3 takes three indices per primitive, as in a triangle list;
            // StartIndex * 2 converts the start index to bytes since each index is two bytes, so
            // StartIndex 30 starts at byte 60.
            short[] meshIndices = new short[meshPart.PrimitiveCount * 3];
            meshPart.IndexBuffer.GetData<short>(
                meshPart.StartIndex * 2, meshIndices, 0, meshPart.PrimitiveCount * 3);

            indices.AddRange(meshIndices);
        }
    }
}
