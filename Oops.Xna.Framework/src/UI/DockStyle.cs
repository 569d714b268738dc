namespace Oops.Xna.Framework.UI
{
    /// <summary>
    /// Specifies the position of the surface compared to its parent
    /// </summary>
    public enum DockStyle
    {
        /// <summary>
        /// The surface will not dock, inders its individual properties follow to place it
        /// </summary>
        None,

        /// <summary>
        /// The surface will stick to the top of the parent with the width of the parent
        /// </summary>
        Top,

        /// <summary>
        /// The surface will stick to the bottom of the parent with the width of the parent
        /// </summary>
        Bottom,

        /// <summary>
        /// The surface will stick to the left of the parent with the hight of the parent
        /// </summary>
        Left,

        /// <summary>
        /// The surface will stick to the right of the parent with the hight of the parent
        /// </summary>
        Right,

        /// <summary>
        /// The surface stick fill all the parent
        /// </summary>
        Fill,
    }
}
