namespace Oops.Xna.Framework.Viewpoint
{
    /// <summary>
    /// Interface for 3D viewport
    /// </summary>
    public interface IViewpointService
    {
        /// <summary>
        /// Returns the active camera in this game
        /// </summary>
        Camera ActiveCamera { get; }

        /// <summary>
        /// Returns a <see cref="CameraCollection"/>. This are all registrated cameras
        /// </summary>
        CameraCollection Cameras { get; }
    }
}
