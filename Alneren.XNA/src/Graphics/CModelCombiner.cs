using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alneren.XNA.Graphics
{
    /*
     CModelCombinerVertex/CModelCombiner
     ------
     
     Combines multiple models that share the same vertex format and effect into one
     draw call. The only difference between each model is the model matrix.
    */
    
    public class CModelCombiner<VertexType>
        : CAbstractModelCombiner
        where VertexType : struct, IVertexType
    {
        private const int myMaximumPrimitives = 65535;
        protected VertexType[] mySingleCopyVertices;
        protected short[] mySingleCopyIndices;
        protected List<short> myIndices = new List<short>();
        private List<VertexType> myVertices = new List<VertexType>();

        public CModelCombiner(CModel model)
        {
            // Only the first mesh, its first effect and its first mesh part are used; any other
            // meshes or parts of the model are ignored.
            Effect = model.Meshes[0].Effects[0];
            // Copy all relative vertices and indices from model to single copies
            mySingleCopyVertices = new VertexType[model.Meshes[0].MeshParts[0].VertexBuffer.VertexCount];
            model.Meshes[0].MeshParts[0].VertexBuffer.GetData<VertexType>( mySingleCopyVertices );

            // The parent bone's absolute transform is baked into the single-copy positions and
            // normals, so each copy's matrix in Add places the model as it sits in its own bone
            // hierarchy.
            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo( boneTransforms );
            var mat = boneTransforms[model.Meshes[0].ParentBone.Index];


            for ( int i = 0; i < mySingleCopyVertices.Length; ++i )
            {
                HelperVertexType<VertexType>.SetPosition( ref mySingleCopyVertices[ i ], Vector3.Transform( HelperVertexType<VertexType>.GetPosition( ref mySingleCopyVertices[ i ] ), mat ) );
                HelperVertexType<VertexType>.SetNormal( ref mySingleCopyVertices[ i ], Vector3.TransformNormal( HelperVertexType<VertexType>.GetNormal( ref mySingleCopyVertices[ i ] ), mat ) );
            }

            mySingleCopyIndices = new short[model.Meshes[0].MeshParts[0].IndexBuffer.IndexCount];
            model.Meshes[0].MeshParts[0].IndexBuffer.GetData<short>( mySingleCopyIndices );

            PostInitialize();
        }

        public CModelCombiner(Effect effect, VertexType[] vertices, short[] indices)
        {
            Effect = effect;
            mySingleCopyVertices = vertices;
            mySingleCopyIndices = indices;

            PostInitialize();
        }


        private void PostInitialize()
        {
            Clear();
        }

        ~CModelCombiner()
        {
            Clear();
            DisposeBuffers();
        }

        public VertexType[] SourceVertices
        {
            get
            {
                return mySingleCopyVertices;
            }
        }

        /// <summary>
        /// Adds a model to this combiner
        /// </summary>
        /// <param name="matrix">Model matrix for this model</param>
        /// <returns>CIndexTag that will be used to remove this instance in the future</returns>
        public override CModelCombiner.ITag Add(Matrix matrix)
        {
            // Each copy adds the same number of indices, so Maximum bounds the total copy count.
            if (Count >= Maximum)
            {
                throw new System.InsufficientMemoryException("You are trying to add more duplicates than this model combiner can fit.");
            }

            // These are current index points before appending
            int originalVertex = myVertices.Count;
            int originalIndex = myIndices.Count;

            // Append to the current vertex and index buffers without transformations
            myVertices.AddRange(mySingleCopyVertices);
            myIndices.AddRange(mySingleCopyIndices);

            // Appended indices still point at the single copy's vertices starting at 0, so they
            // are shifted by the vertex count already stored. For example, with 24 vertices per
            // copy, index 0 of the second copy becomes 24. The first copy needs no shift.
            if (originalVertex > 0)
            {
                // Offset the indices of the model we just appended
                for (short i = ( short )originalIndex; i < myIndices.Count; ++i)
                {
                    myIndices[i] += ( short )originalVertex;
                }
            }

            for (int i = originalVertex; i < myVertices.Count; ++i)
            {
                VertexType vert = myVertices[i];
                Vector3 pos = HelperVertexType<VertexType>.GetPosition(ref vert);
                pos = Vector3.Transform(pos, matrix);
                HelperVertexType<VertexType>.SetPosition(ref vert, pos);
                // TransformNormal ignores the translation part, so normals are only rotated and
                // scaled.
                HelperVertexType<VertexType>.SetNormal(ref vert, Vector3.TransformNormal(HelperVertexType<VertexType>.GetNormal(ref vert), matrix));
                myVertices[i] = vert;
            }

            myDirty = true;
            // The tag holds this copy's slot in myTags, which Remove uses to locate its vertex and
            // index ranges.
            CIndexTag tag = new CIndexTag(Count);
            myTags.Add(tag);
            return tag;
        }

        /// <summary>
        /// Removes a model from this combiner.
        /// </summary>
        /// <param name="tag">CIndexTag returned from Add(Matrix)</param>
        public override void Remove(CModelCombiner.ITag tag)
        {
            CIndexTag indexTag = (CIndexTag)tag;
            // Copies are stored contiguously in slot order. For example, slot 2 with 24 vertices
            // per copy starts at vertex 48.
            int verticesBegin = indexTag.index * mySingleCopyVertices.Length;
            int indicesBegin = indexTag.index * mySingleCopyIndices.Length;

            myVertices.RemoveRange(verticesBegin, mySingleCopyVertices.Length);
            myIndices.RemoveRange(indicesBegin, mySingleCopyIndices.Length);

            //Transform the indices after the ones we removed
            for (int i = indicesBegin; i < myIndices.Count; ++i)
            {
                myIndices[i] -= ( short )mySingleCopyVertices.Length;
            }

            // Tags held by callers are updated in place so later tags still match their slot. A
            // removed tag keeps its old index, so passing it again removes whichever copy now
            // holds that slot.
            myTags.RemoveAt(indexTag.index);

            // Update all the appended tag indices so we don't have collisions!
            for (int i = indexTag.index; i < myTags.Count; ++i)
            {
                myTags[i].index -= 1;
            }
            myDirty = true;
        }

        private void UpdateBounding()
        {
            Vector3[] positions = new Vector3[myVertices.Count];
            for ( int i = 0 ; i < positions.Length ; ++i )
            {
                ref Vector3 pos = ref positions[ i ];
                pos = HelperVertexType<VertexType>.GetPosition(myVertices[i]);
            }
            myBoundingSphere = BoundingSphere.CreateFromPoints(positions);
            myBoundingBox = BoundingBox.CreateFromPoints(positions);
        }

        /// <summary>
        /// Updates the vertex and index buffers
        /// </summary>
        public override void Update()
        {
            if (!myDirty) return;

            // With no copies left, the GPU buffers are released. Render returns early while empty.
            if (myVertices.Count == 0)
            {
                DisposeBuffers();
                myDirty = false;
                return;
            }

            int verticesReserve = mySingleCopyVertices.Length * Count;
            // Buffers are only reallocated when the copies no longer fit. When copies are removed,
            // the larger buffer is kept.
            if (myVertexBuffer != null && myVertexBuffer.VertexCount < verticesReserve)
            {
                DisposeBuffers();
            }

            if (myVertexBuffer == null)
            {
                // allocate some extra vertices so we don't need to immediately resize right after this
                float extraBuffer = 1.05f;

                int indicesReserve = mySingleCopyIndices.Length * Count;
                myVertexBuffer = new DynamicVertexBuffer(GraphicsDevice, typeof(VertexType), ( int )(verticesReserve * extraBuffer), BufferUsage.None);
                myIndexBuffer = new DynamicIndexBuffer(GraphicsDevice, IndexElementSize.SixteenBits, ( int )(indicesReserve * extraBuffer), BufferUsage.None);
            }

            // Data is written from the start of the buffer. Any stale tail past myVertices.Count
            // is never drawn.
            myVertexBuffer.SetData(myVertices.ToArray());
            myIndexBuffer.SetData(myIndices.ToArray());

            UpdateBounding();

            myDirty = false;
        }

        /// <summary>
        /// Tells the model combiner to update all the buffers and draw all the combined models.
        /// </summary>
        /// <param name="camera">Camera supplying the view and projection matrices</param>
        public override void Render(CCamera camera)
        {
            if (myVertices.Count == 0) return;

            if (myDirty)
            {
                Update();
            }

            // Positions are already in world space, so World is identity. Effects of other types
            // must have their matrices set by the caller.
            if (Effect is BasicEffect)
            {
                BasicEffect ef = (BasicEffect)Effect;
                ef.World = Matrix.Identity;
                ef.View = camera.ViewMatrix;
                ef.Projection = camera.ProjectionMatrix;
            }

            foreach(var pass in Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                GraphicsDevice.SetVertexBuffer(myVertexBuffer);
                GraphicsDevice.Indices = myIndexBuffer;
                GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, myVertices.Count, 0, PrimitiveCount);
            }
        }

        /// <summary>
        /// Returns the maximum base model duplicates we can have
        /// </summary>
        public override int Maximum
        {
            get
            {
                // For example, 36 indices per copy gives 32767 / 36 = 910 copies.
                return short.MaxValue / mySingleCopyIndices.Length;
            }
        }

        #region Debugging and extra stuff

        // The following is just helpful functions for debugging etc

        public List<VertexType> Vertices
        {
            get { return myVertices; }
        }

        public List<short> Indices
        {
            get { return myIndices; }
        }

        public override int PrimitiveCount
        {
            get
            {
                return myIndices.Count / 3;
            }
        }

        public override int VertexCount
        {
            get
            {
                return myVertices.Count;
            }
        }

        #endregion

        public override void Clear()
        {
            myVertices.Clear();
            myIndices.Clear();
            myTags.Clear();

            myBoundingBox = new BoundingBox();
            myBoundingSphere = new BoundingSphere();

            // Marking the combiner dirty makes the next Update release the buffers, since no
            // vertices remain.
            myDirty = true;
        }
    }

    /// <summary>
    /// Non-generic companion of CModelCombiner&lt;VertexType&gt;, holding what all its vertex types share.
    /// </summary>
    public static class CModelCombiner
    {
        /// <summary>
        /// Handle returned by Add and passed back to Remove.
        /// </summary>
        public interface ITag
        {
        }
    }
}
