using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace Oops.Xna.Framework.UI
{
    /// <summary>
    /// Interface for interal UI service
    /// </summary>
    internal interface IInternalUIService : IUIService
    {
        /// <summary>
        /// Internal, so only this assembly can reach the sprite batch; public IUIService callers
        /// cannot.
        /// </summary>
        SpriteBatch SpriteBatch { get; }
    }
}
