namespace Oops.Xna.Framework.Viewpoint
{
    /// <summary>
    /// Horizontal allignment of the viwepoin inside the back buffer
    /// </summary>
    public enum ViewportHorizontalAlignment
    {
        /// <summary>
        /// No horizontal alignment
        /// </summary>
        None,

        /// <summary>
        /// Align left
        /// </summary>
        Left,

        /// <summary>
        /// Align right
        /// </summary>
        Right,

        /// <summary>
        /// Full width
        /// </summary>
        Full,
    }
}
