using System;
using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// A box collision shape that turns with its body.
    /// </summary>
    public class CollisionBox : CollisionShape
    {
        /// <summary>
        /// The half-extents of the box along the body's axes.
        /// </summary>
        public Vector3 Extents;

        internal override Vector3 GetHalfSize()
        {
            // The world bounds of the turned box: each world axis takes the extents projected
            // onto it.
            Vector3 right = mOrientation.Right;
            Vector3 up = mOrientation.Up;
            Vector3 backward = mOrientation.Backward;
            return new Vector3(
                Math.Abs(right.X) * Extents.X + Math.Abs(up.X) * Extents.Y + Math.Abs(backward.X) * Extents.Z,
                Math.Abs(right.Y) * Extents.X + Math.Abs(up.Y) * Extents.Y + Math.Abs(backward.Y) * Extents.Z,
                Math.Abs(right.Z) * Extents.X + Math.Abs(up.Z) * Extents.Y + Math.Abs(backward.Z) * Extents.Z);
        }

        internal override float GetVolume()
        {
            return 8.0f * Extents.X * Extents.Y * Extents.Z;
        }

        internal override Vector3 GetUnitInertia()
        {
            float x2 = Extents.X * Extents.X;
            float y2 = Extents.Y * Extents.Y;
            float z2 = Extents.Z * Extents.Z;
            return new Vector3(y2 + z2, x2 + z2, x2 + y2) * (1.0f / 3.0f);
        }
    }
}
