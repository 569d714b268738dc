using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// Receives every touching pair of collision shapes before its contacts are resolved.
    /// </summary>
    public interface ICollisionCallback
    {
        /// <summary>
        /// Called once per touching shape pair in every simulation step, before the response.
        /// </summary>
        /// <param name="shape0">The first shape of the pair.</param>
        /// <param name="shape1">The second shape of the pair.</param>
        /// <param name="normal">The contact normal, pointing from <paramref name="shape0"/> toward <paramref name="shape1"/>.</param>
        /// <param name="points">The contact points of the pair.</param>
        /// <returns><b>true</b> to resolve the contacts; <b>false</b> to skip the response of this pair.</returns>
        bool OnCollided(CollisionShape shape0, CollisionShape shape1, ref Vector3 normal, IList<CollisionPoint> points);
    }
}
