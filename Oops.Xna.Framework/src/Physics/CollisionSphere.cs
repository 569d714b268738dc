/*
 * A sphere shape whose world bounds are a cube with half-size equal to the radius, and whose
 * volume and unit inertia feed the body's mass properties.
 */
using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// A sphere collision shape.
    /// </summary>
    public class CollisionSphere : CollisionShape
    {
        private float mRadius;

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        public float Radius
        {
            get { return mRadius; }
            set { mRadius = value; }
        }

        internal override Vector3 GetHalfSize()
        {
            return new Vector3(mRadius);
        }

        internal override float GetVolume()
        {
            return 4.0f / 3.0f * MathHelper.Pi * mRadius * mRadius * mRadius;
        }

        internal override Vector3 GetUnitInertia()
        {
            // Solid-sphere inertia per unit mass, 0.4 r², equal on every axis; r = 2 gives 1.6.
            return new Vector3(0.4f * mRadius * mRadius);
        }
    }
}
