namespace Oops.Xna.Framework.UI
{
    /// <summary>
    /// A surface of the user interface, the type of <see cref="IUIService.ActiveControl"/>.
    /// </summary>
    public class Control
    {
    }
}
