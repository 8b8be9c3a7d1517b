namespace Alneren.XNA {

    /// <summary>
    /// How text should be aligned horizontally.
    /// </summary>
    public enum EHorizontalTextAlignment : byte {

        /// <summary>
        /// Align the text to the left of the area.
        /// </summary>
        left,

        /// <summary>
        /// Align the text to the center of the area.
        /// </summary>
        center,

        /// <summary>
        /// Align the text to the right of the area.
        /// </summary>
        right,
    }

    /// <summary>
    /// How text should be aligned vertically.
    /// </summary>
    public enum EVerticalTextAlignment : byte {

        /// <summary>
        /// Align the text to the top of the area.
        /// </summary>
        top,

        /// <summary>
        /// Align the text to the center of the area.
        /// </summary>
        center,

        /// <summary>
        /// Align the text to the bottom of the area.
        /// </summary>
        bottom,
    }
}
