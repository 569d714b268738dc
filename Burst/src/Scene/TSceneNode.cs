using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Burst.Scene
{
    /// <summary>
    /// Scene-graph node that carries entities. Its bounds are the merged bounds of its entities,
    /// in the node's local space.
    /// </summary>
    public class TSceneNode : TNode
    {
        protected List<TEntity> mEntities = new List<TEntity>();
        protected bool mVisible = true;

        /// <summary>
        /// Merged entity bounds, without the node's scale.
        /// </summary>
        protected BoundingSphere mBoundingSphere;
        protected BoundingBox mAABB;
        /// <summary>
        /// mBoundingSphere with the local scale applied; refreshed whenever the transform or the
        /// entity bounds change.
        /// </summary>
        protected BoundingSphere mBoundingSphereVolume;

        public TSceneNode(string name)
            : base(name)
        {
        }

        public void AddEntity(TEntity entity)
        {
            mEntities.Add(entity);
            entity.ParentNode = this;

            UpdateBoundingSphere();
        }

        /// <summary>
        /// Rebuilds the node bounds from its entities. Entities call it when their own bounds
        /// change.
        /// </summary>
        public void UpdateBoundingSphere()
        {
            mBoundingSphere = mEntities[0].BoundingSphereVolume;
            mAABB = mEntities[0].AABB;

            for (int i = 1; i < mEntities.Count; ++i)
            {
                mBoundingSphere = BoundingSphere.CreateMerged(mBoundingSphere, mEntities[i].BoundingSphereVolume);
                mAABB = BoundingBox.CreateMerged(mAABB, mEntities[i].AABB);
            }

            UpdateTransform();
        }

        /// <summary>
        /// The sphere volume follows every change of the local transform, so it is already scaled
        /// when read right after SetScale. A non-uniform scale grows the radius by its largest
        /// axis.
        /// </summary>
        protected override void UpdateTransform()
        {
            float maxScale = MathHelper.Max(mScale.X, MathHelper.Max(mScale.Y, mScale.Z));

            mBoundingSphereVolume = new BoundingSphere(mBoundingSphere.Center * mScale, mBoundingSphere.Radius * maxScale);
        }

        public void SetScale(float scale)
        {
            mScale = new Vector3(scale);
            RequireUpdate();
        }

        public void SetScale(Vector3 scale)
        {
            mScale = scale;
            RequireUpdate();
        }

        public List<TEntity> Entities { get { return mEntities; } }

        /// <summary>
        /// A hidden node's entities, and those of its children, are left out of the render list.
        /// </summary>
        public bool Visible { get { return mVisible; } set { mVisible = value; } }

        public BoundingSphere BoundingSphereVolume { get { return mBoundingSphereVolume; } }

        /// <summary>
        /// Unscaled: callers apply the scale themselves.
        /// </summary>
        public BoundingBox AABB { get { return mAABB; } }
    }
}
