/*
 * Wraps an XNA Model and passes bone, mesh and tag access straight through to it, adding
 * camera-based rendering, vertex-point drawing and lazily built bounds. Vertices and Indices
 * gather per-part data through HelperModel. The bounding box is computed from Vertices on first
 * request and the sphere is derived from that box; both stay cached until BaseModel is given a new
 * model. RenderNow keeps a bone transform array between calls and rewrites the root bone's
 * Transform on each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace Alneren.XNA.Graphics
{
    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    public class CModel
    {
        protected Model myModel;
        /// <summary>
        /// Set by CreateBoundings and cleared by the BaseModel setter; while it is false, either
        /// bounding property rebuilds both bounds.
        /// </summary>
        private bool myBoundingsCreated;
        protected BoundingBox myBoundingBox;
        protected BoundingSphere myBoundingSphere;

        /// <summary>
        /// Absolute bone transforms reused across RenderNow calls, indexed by ModelBone.Index and
        /// reallocated only when missing or when the bone count changes.
        /// </summary>
        private Matrix[] myBoneTransforms;
        #region Constructors
        public CModel(Model model)
        {
            myModel = model;
        }
        public CModel(ContentManager content, string path)
        {
            myModel = content.Load<Model>(path);
        }
        #endregion

        /// <summary>
        /// The sphere is built from the box, not from the vertices, so it encloses the box's
        /// corners and can be larger than the vertices alone need.
        /// </summary>
        private void CreateBoundings()
        {
            myBoundingBox = CreateBoundingBox();
            myBoundingSphere = BoundingSphere.CreateFromBoundingBox(myBoundingBox);
            myBoundingsCreated = true;
        }
        public ModelBoneCollection Bones
        {
            get { return myModel.Bones; }
        }
        public ModelMeshCollection Meshes
        {
            get { return myModel.Meshes; }
        }
        public ModelBone Root
        {
            get { return myModel.Root; }
        }
        /// <summary>
        /// Reads and writes the wrapped Model's own Tag, so the value is shared with anything else
        /// holding that Model.
        /// </summary>
        public object Tag { get {return myModel.Tag;} set {myModel.Tag = value;} }

        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            myModel.CopyAbsoluteBoneTransformsTo(destinationBoneTransforms);
        }
        public void CopyBoneTransformsFrom(Matrix[] sourceBoneTransforms)
        {
            myModel.CopyBoneTransformsFrom(sourceBoneTransforms);
        }
        public void CopyBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            myModel.CopyBoneTransformsTo(destinationBoneTransforms);
        }
        public Model BaseModel
        {
            get { return myModel; }
            // Replacing the model drops the cached bounds, so they are built again for it.
            set { myModel = value; myBoundingsCreated = false; }
        }
        /// <summary>
        /// Replaces all the model's effects with the one specified.
        /// </summary>
        /// <param name="effect"></param>
        public void FillWithEffect(Effect effect)
        {
            // Every part gets the same Effect instance, so a parameter set on it applies to all
            // parts; RenderNow casts each effect to BasicEffect, so filling with another effect
            // type makes RenderNow throw.
            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    meshPart.Effect = effect;
                }
            }
        }
        public virtual void RenderNow(Matrix worldMatrix, CCamera camera)
        {
            // The root bone's Transform stays set after this call, so bone transforms copied
            // later, and Vertices results or bounds built afterwards, include this world matrix.
            myModel.Root.Transform = worldMatrix;
            if (myBoneTransforms == null || myBoneTransforms.Length != myModel.Bones.Count)
            {
                myBoneTransforms = new Matrix[myModel.Bones.Count];
            }
            myModel.CopyAbsoluteBoneTransformsTo(myBoneTransforms);
            BasicEffect effect;
            //draw the model
            foreach (ModelMesh mesh in myModel.Meshes)
            {
                // Translate this mesh by the transform of the bone it is attached to. This way,
                // the mesh will render correctly relative to what the other meshes in the model are doing.
                foreach (Effect item in mesh.Effects)
                {
                    // The cast throws InvalidCastException for any effect that is not a
                    // BasicEffect.
                    effect = (BasicEffect)item;
                    effect.World = myBoneTransforms[mesh.ParentBone.Index];
                    effect.View = camera.ViewMatrix;
                    effect.Projection = camera.ProjectionMatrix;
                }
                mesh.Draw();
            }
        }
        public void DrawVertices(CCamera camera, Matrix world, float radius, Color color)
        {
            // Vertices re-reads every part's vertex buffer on each call; its positions already
            // include bone transforms, and world is applied on top before each point is projected
            // and drawn.
            List<Vector3> vertices = Vertices();
            foreach (Vector3 vertex in vertices)
            {
                Vector3 screen = camera.Project(Vector3.Transform(vertex, world));
                HelperDrawing.DrawPoint(new Vector2(screen.X, screen.Y), radius, color);
            }
        }
        #region Bounding Boxes

        public BoundingBox BoundingBox
        {
            get
            {
                if (!myBoundingsCreated)
                    CreateBoundings();
                return myBoundingBox;
            }
        }
        public BoundingSphere BoundingSphere
        {
            get
            {
                if (!myBoundingsCreated)
                    CreateBoundings();
                return myBoundingSphere;
            }
        }
        /// <summary>
        /// Min starts at float.MaxValue and Max at float.MinValue so the first vertex sets both;
        /// with no vertices the box stays inverted, Min above Max. Example: vertices (1,2,3) and
        /// (-1,5,0) give Min (-1,2,0) and Max (1,5,3).
        /// </summary>
        private BoundingBox CreateBoundingBox()
        {
            List<Vector3> vertices = Vertices();
            Vector3 sizeMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 sizeMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

            for (int i = 0; i < vertices.Count; i++)
            {
                if (vertices[i].X < sizeMin.X)
                    sizeMin.X = vertices[i].X;
                if (vertices[i].X > sizeMax.X)
                    sizeMax.X = vertices[i].X;

                if (vertices[i].Y < sizeMin.Y)
                    sizeMin.Y = vertices[i].Y;
                if (vertices[i].Y > sizeMax.Y)
                    sizeMax.Y = vertices[i].Y;

                if (vertices[i].Z < sizeMin.Z)
                    sizeMin.Z = vertices[i].Z;
                if (vertices[i].Z > sizeMax.Z)
                    sizeMax.Z = vertices[i].Z;
            }
            return new BoundingBox(sizeMin, sizeMax);
        }
        #endregion
        /// <summary>
        /// Builds a new list on each call, appending each mesh part's positions in mesh-then-part
        /// order, each already moved by its mesh's absolute bone transform.
        /// </summary>
        public List<Vector3> Vertices()
        {
            List<Vector3> vertices = new List<Vector3>();
            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    HelperModel.ExtractModelMeshPartVertices(myModel, mesh, meshPart, vertices);
                }
            }
            return vertices;
        }
        /// <summary>
        /// Index values are appended exactly as stored in each part's buffer, with no offset added
        /// for the vertices of earlier parts.
        /// </summary>
        public List<short> Indices()
        {
            List<short> indices = new List<short>();
            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    HelperModel.ExtractModelMeshPartIndices(meshPart, indices);
                }
            }
            return indices;
        }
    }
}
