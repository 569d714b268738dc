using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// One contact point between two touching collision shapes.
    /// </summary>
    public class CollisionPoint
    {
        /// <summary>
        /// The world position of the contact, halfway between the two surfaces.
        /// </summary>
        internal Vector3 Position;

        /// <summary>
        /// How deep the shapes overlap at this point along the contact normal.
        /// </summary>
        internal float Depth;

        // Solver data, filled while the contact is resolved.
        internal Vector3 Offset0;
        internal Vector3 Offset1;
        internal float NormalMass;
        internal float TangentMass1;
        internal float TangentMass2;
        internal float Bias;
        internal float NormalImpulse;
        internal float TangentImpulse1;
        internal float TangentImpulse2;
    }
}
