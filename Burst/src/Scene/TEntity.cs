using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Scene
{
    /// <summary>
    /// Something a scene node can carry and draw. Its local transform places it relative to the
    /// node; its bounds are in that local space and are merged into the node's bounds.
    /// </summary>
    public abstract class TEntity
    {
        protected string mName;
        protected Matrix mLocalTransform = Matrix.Identity;
        /// <summary>
        /// Set by TSceneNode.AddEntity; null until the entity is added to a node.
        /// </summary>
        protected TSceneNode mParentNode;
        /// <summary>
        /// Starts as a zero sphere at the origin, so a subclass merging into it always takes in
        /// the origin.
        /// </summary>
        protected BoundingSphere mBoundingSphere;
        protected BoundingBox mAABB;

        public TEntity(string name)
        {
            mName = name;
        }

        public TEntity()
        {
        }

        /// <summary>
        /// Draws (or queues) the entity at its node's world transform.
        /// </summary>
        public abstract void Draw(ref Matrix view, ref Matrix projection);

        /// <summary>
        /// Same as above with an extra world matrix applied after the node's transform.
        /// </summary>
        public abstract void Draw(ref Matrix world, ref Matrix view, ref Matrix projection);

        /// <summary>
        /// Draws the geometry with a caller-supplied effect.
        /// </summary>
        public abstract void Draw(GraphicsDevice device, Effect effect);

        public Matrix LocalTransform { get { return mLocalTransform; } set { mLocalTransform = value; } }

        internal TSceneNode ParentNode { set { mParentNode = value; } }

        public BoundingSphere BoundingSphereVolume { get { return mBoundingSphere; } }
        public BoundingBox AABB { get { return mAABB; } }
    }
}
