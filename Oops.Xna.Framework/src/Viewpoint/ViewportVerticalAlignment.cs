namespace Oops.Xna.Framework.Viewpoint
{
    /// <summary>
    /// Vertical allignment of the viewpoint inside the backbuffer
    /// </summary>
    public enum ViewportVerticalAlignment
    {
        /// <summary>
        /// No vertical alignment
        /// </summary>
        None,

        /// <summary>
        /// Align top
        /// </summary>
        Top,

        /// <summary>
        /// Align bottom
        /// </summary>
        Bottom,

        /// <summary>
        /// Full height
        /// </summary>
        Full,
    }
}
