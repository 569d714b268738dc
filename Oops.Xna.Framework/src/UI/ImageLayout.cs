namespace Oops.Xna.Framework.UI
{
    /// <summary>
    /// Specifies how the background texture should be layout in it's control
    /// </summary>
    public enum ImageLayout
    {
        /// <summary>
        /// No specific layout
        /// </summary>
        None,

        /// <summary>
        /// The texture is tiled along the x and y axis
        /// </summary>
        Tile,

        /// <summary>
        /// The texture is cented in both axis
        /// </summary>
        Center,

        /// <summary>
        /// The texture is stretched over all available space
        /// </summary>
        Stretch,

        /// <summary>
        /// The texture is stretched trying to keep its aspect ratio
        /// </summary>
        Zoom,
    }
}
