namespace Oops.Xna.Framework.Viewpoint
{
    /// <summary>
    /// The registered cameras, the type of <see cref="IViewpointService.Cameras"/>.
    /// </summary>
    public class CameraCollection
    {
    }
}
