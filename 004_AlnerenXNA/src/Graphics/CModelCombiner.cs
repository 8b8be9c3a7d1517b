namespace Alneren.XNA.Graphics
{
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
