using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Render3D
{
    /// <summary>
    /// Point light in world space; the effect manager passes the camera's active lights to every
    /// effect as position and colour arrays.
    /// </summary>
    public class TPointLight
    {
        private Vector3 mPosition;
        private Color mColor = Color.White;

        public Vector3 Position { get { return mPosition; } set { mPosition = value; } }
        public Color Color { get { return mColor; } set { mColor = value; } }
    }
}
