using System;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// Flags that control how the physics simulation treats a <see cref="RigidBody"/>.
    /// </summary>
    [Flags]
    public enum RigidBodyFlags
    {
        /// <summary>
        /// Contacts of the body are resolved with impulses. A pair is resolved only when both
        /// bodies carry this flag.
        /// </summary>
        EnableCollisionResponse = 1,

        /// <summary>
        /// The body has infinite mass and is never moved by the simulation.
        /// </summary>
        Static = 2,

        /// <summary>
        /// Set by the simulation when the body has come to rest. A frozen body is not integrated
        /// until <see cref="RigidBody.Activate"/> or a contact with a moving body wakes it.
        /// </summary>
        Frozen = 4,
    }
}
