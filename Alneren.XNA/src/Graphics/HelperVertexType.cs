/*
 * Finds, once per vertex type, the byte offsets of its Position and Normal elements, then reads or
 * writes a Vector3 at those offsets through a byte view of the vertex struct. CModelCombiner uses
 * these methods to transform any vertex format without knowing its fields.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alneren.XNA.Graphics
{
    /// <summary>
    /// Reads and writes a vertex's Position and Normal where its VertexDeclaration places them.
    /// </summary>
    public static class HelperVertexType<VertexType> where VertexType : struct, IVertexType
    {
        /// <summary>
        /// Static readonly fields are computed once per closed generic type; an offset is -1 when
        /// the declaration lacks that element.
        /// </summary>
        private static readonly int myPositionOffset = Offset(VertexElementUsage.Position);
        private static readonly int myNormalOffset = Offset(VertexElementUsage.Normal);

        private static int Offset(VertexElementUsage usage)
        {
            // A default instance exists only to reach the declaration; the first element with
            // usage index 0 wins.
            foreach (VertexElement element in new VertexType().VertexDeclaration.GetVertexElements())
            {
                if (element.VertexElementUsage == usage && element.UsageIndex == 0)
                {
                    return element.Offset;
                }
            }
            return -1;
        }

        private static Span<byte> Bytes(ref VertexType vertex)
        {
            // The span covers the caller's vertex in place, so writes through it change the
            // caller's variable.
            return MemoryMarshal.AsBytes(MemoryMarshal.CreateSpan(ref vertex, 1));
        }

        public static Vector3 GetPosition(ref VertexType vertex)
        {
            // A Position element is required: with offset -1, Slice throws
            // ArgumentOutOfRangeException.
            return MemoryMarshal.Read<Vector3>(Bytes(ref vertex).Slice(myPositionOffset));
        }

        public static Vector3 GetPosition(VertexType vertex)
        {
            // This overload works on a copy, for values such as list items that cannot be passed
            // by reference.
            return GetPosition(ref vertex);
        }

        public static void SetPosition(ref VertexType vertex, Vector3 position)
        {
            MemoryMarshal.Write(Bytes(ref vertex).Slice(myPositionOffset), in position);
        }

        /// <summary>
        /// A vertex type without a normal reads as Vector3.Zero and ignores SetNormal.
        /// </summary>
        public static Vector3 GetNormal(ref VertexType vertex)
        {
            if (myNormalOffset < 0) { return Vector3.Zero; }
            return MemoryMarshal.Read<Vector3>(Bytes(ref vertex).Slice(myNormalOffset));
        }

        public static void SetNormal(ref VertexType vertex, Vector3 normal)
        {
            if (myNormalOffset < 0) { return; }
            MemoryMarshal.Write(Bytes(ref vertex).Slice(myNormalOffset), in normal);
        }
    }
}
