/*
 * Base for objects that gather many placements, each given by a matrix, into one pair of dynamic
 * vertex and index buffers with shared bounds and a dirty flag. Derived classes implement adding,
 * removing, updating, clearing and rendering. The base exposes the buffers, bounds and vertex
 * layout, and counts entries through its tag list. On dispose it clears entries before releasing
 * both buffers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alneren.XNA.Graphics
{
    public abstract class CAbstractModelCombiner : IDisposable
    {
        protected BoundingSphere myBoundingSphere;
        protected BoundingBox myBoundingBox;
        protected bool myDirty;
        protected DynamicVertexBuffer myVertexBuffer;
        protected DynamicIndexBuffer myIndexBuffer;
        protected VertexDeclaration myVertexDeclaration;
        protected int myVertexStride;

        public abstract int Maximum { get; }

        /// <summary>
        /// Read through Effect, so Effect must be assigned before any code asks for the device;
        /// with Effect null this throws NullReferenceException.
        /// </summary>
        protected GraphicsDevice GraphicsDevice
        {
            get
            {
                return Effect.GraphicsDevice;
            }
        }

        public Effect Effect { get; set; }

        public BoundingSphere BoundingSphere
        {
            get
            {
                return myBoundingSphere;
            }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                return myBoundingBox;
            }
        }

        /// <summary>
        /// Counts entries by the tag list, not by the vertex or primitive totals that derived
        /// classes report.
        /// </summary>
        public int Count
        {
            get
            {
                return myTags.Count;
            }
        }

        public bool Dirty
        {
            get
            {
                return myDirty;
            }
        }

        public VertexBuffer VertexBuffer
        {
            get
            {
                return myVertexBuffer;
            }
        }

        public IndexBuffer IndexBuffer
        {
            get
            {
                return myIndexBuffer;
            }
        }

        public VertexDeclaration VertexDeclaration
        {
            get
            {
                return myVertexDeclaration;
            }
        }

        public int VertexStride
        {
            get
            {
                return myVertexStride;
            }
        }

        /// <summary>
        /// Nulls each field after disposing it, so a later call skips buffers already released
        /// instead of disposing them twice.
        /// </summary>
        protected void DisposeBuffers()
        {
            if (myVertexBuffer != null)
            {
                myVertexBuffer.Dispose();
                myVertexBuffer = null;
            }
            if (myIndexBuffer != null)
            {
                myIndexBuffer.Dispose();
                myIndexBuffer = null;
            }
        }

        public abstract CModelCombiner.ITag Add(Matrix matrix);
        public abstract void Remove(CModelCombiner.ITag tag);
        public abstract void Render(CCamera camera);
        public abstract int VertexCount { get; }
        public abstract int PrimitiveCount { get; }
        public abstract void Update();
        public abstract void Clear();

        ~CAbstractModelCombiner()
        {
            Dispose();
        }

        /// <summary>
        /// Marks the object disposed before calling Clear, so a derived Clear already sees Disposed
        /// as true; buffers are released only after Clear has run, and SuppressFinalize stops the
        /// finalizer from running Dispose again.
        /// </summary>
        public void Dispose()
        {
            myDisposed = true;
            Clear();
            DisposeBuffers();
            GC.SuppressFinalize(this);
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        private bool myDisposed = false;
        public bool Disposed
        {
            get
            {
                return myDisposed;
            }
        }

        /// <summary>
        /// Tag type derived classes can hand out from Add and take back in Remove; it carries only
        /// an integer index whose meaning the derived class decides.
        /// </summary>
        protected class CIndexTag : CModelCombiner.ITag
        {
            internal int index;

            internal CIndexTag(int index)
            {
                this.index = index;
            }
        }

        /// <summary>
        /// Holds one tag per entry; Count reports its length.
        /// </summary>
        protected List<CIndexTag> myTags = new List<CIndexTag>();
    }
}
