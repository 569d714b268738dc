namespace Oops.Xna.Framework.UI
{
    /// <summary>
    /// The controls of the user interface, the type of <see cref="IUIService.Controls"/>.
    /// </summary>
    public class ControlCollection
    {
    }
}
