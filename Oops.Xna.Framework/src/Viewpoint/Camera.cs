namespace Oops.Xna.Framework.Viewpoint
{
    /// <summary>
    /// A 3D camera, the type of <see cref="IViewpointService.ActiveCamera"/>.
    /// </summary>
    public class Camera
    {
    }
}
