using Microsoft.Xna.Framework;
using Burst.Scene;

namespace Burst.Game
{
    /// <summary>
    /// Object of a game world: a scene node moved by the world's simulation.
    /// </summary>
    public abstract class TWorldObject
    {
        protected TSceneNode mSceneNode;
        protected bool mIsStatic;

        protected TWorldObject(uint worldID, TSceneNode sceneNode)
        {
            mSceneNode = sceneNode;
        }

        /// <summary>
        /// Copies the simulated pose to the scene node.
        /// </summary>
        public abstract void UpdateFromBody(float dt);

        public abstract void AddForce(Vector3 force);

        public abstract void AddImpulse(Vector3 impulse);

        public abstract void Turn(Vector3 force);

        public abstract void Reset();

        public bool IsStatic { get { return mIsStatic; } set { mIsStatic = value; } }

        public TSceneNode SceneNode { get { return mSceneNode; } }

        /// <summary>
        /// The scene node's local position.
        /// </summary>
        public Vector3 Position { get { return mSceneNode.Position; } }
    }
}
