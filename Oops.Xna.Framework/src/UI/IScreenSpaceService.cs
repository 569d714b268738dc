using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Oops.Xna.Framework;

namespace Oops.Xna.Framework.UI
{
    /// <summary>
    /// Surface for screen space services.
    /// </summary>
    public interface IScreenSpaceService
    {
        #region Interface

        /// <summary>
        /// Gets or sets the base width of the game.
        /// </summary>
        /// <value>The width of the basis.</value>
        float BasisWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the game.
        /// </summary>
        /// <value>The height of the basis.</value>
        float BasisHeight { get; set; }

        /// <summary>
        /// Gets the cached scale matrix.
        /// </summary>
        /// <value>The scale matrix.</value>
        Matrix Scale { get; }

        /// <summary>
        /// Scales 2D points to the screen space.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="result"></param>
        void PointToScreen(ref Point point, out Point result);

        /// <summary>
        /// Scales points from the screen space.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="result"></param>
        void ScreenToPoint(ref Point point, out Point result);

        /// <summary>
        /// Scales <see cref="Vector2"/> to the screen space.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="result"></param>
        void Vector2ToScreen(ref Vector2 point, out Vector2 result);

        /// <summary>
        /// Scales <see cref="Vector2"/> from the screen space.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="result"></param>
        void ScreenToVector2(ref Vector2 point, out Vector2 result);

        #endregion
    }
}
