using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace Oops.Xna.Framework.UI
{
    /// <summary>
    /// Interface for the UI service
    /// </summary>
    public interface IUIService
    {
        /// <summary>
        /// Give or sets the active control in focuss
        /// </summary>
        Control ActiveControl { get; set; }

        /// <summary>
        /// Returns a <see cref="ControlCollection"/> whit all the controlls
        /// </summary>
        ControlCollection Controls { get; }
    }
}
