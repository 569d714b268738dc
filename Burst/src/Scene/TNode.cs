using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Burst.Game;
using Burst.Graphics;
using Burst.Scene;

namespace Burst.Scene
{
    /// <summary>
    /// Scene-graph node with a local position, rotation and scale, and a derived (world) copy built
    /// from the parent. Dirty flags hold off recomputing until a node or its ancestor changes.
    /// </summary>
    public class TNode
    {
        protected TNode mParent;
        protected List<TNode> mChildren = new List<TNode>();

        protected string mName;

        //----------------------------local transformation data------------------------
        protected Vector3 mPosition = Vector3.Zero;
        protected Quaternion mOrientation = Quaternion.Identity;
        protected Vector3 mScale = Vector3.One;
        protected Matrix mRotation = Matrix.Identity;
        /// <summary>
        /// When true, the rotation matrix drives derived rotation and WorldTransform; when false,
        /// the quaternion does.
        /// </summary>
        protected bool mUseRotationMatrix = true;

        //----------------------------drived transformation data-----------------------
        protected Vector3 mDerivedPosition = Vector3.Zero;
        protected Quaternion mDerivedOrientation = Quaternion.Identity;
        protected Vector3 mDerivedScale = Vector3.One;
        protected Matrix mDerivedRotation = Matrix.Identity;
        /// <summary>
        /// Set when the local transform or the parent changes; the derived values are stale until
        /// UpdateFromParent runs.
        /// </summary>
        protected  bool mNeedUpdateFromParent;

        protected bool mInheritOrientation = true;
        protected bool mInheritScale = true;

        //world transformation cache matrix
        protected Matrix mCachedTransform = Matrix.Identity;

        //Update update flag
        protected bool mNeedUpdateAllChildren = true;
        /// <summary>
        /// Set whenever derived values change, so WorldTransform rebuilds its cached matrix on next
        /// read.
        /// </summary>
        protected bool mNeedRebuildTransform = true;
        /// <summary>
        /// Only the children that asked for an update, used when not every child needs one.
        /// </summary>
        protected List<TNode> mChildrenToUpdate = new List<TNode>();

        public TNode(string name)
        {
            mName = name;
        }

        public void AddChild(TNode node)
        {
            mChildren.Add(node);
            // Setting Parent calls RequireUpdate, so the new child's derived transform is marked
            // stale.
            node.Parent = this;
        }

        public void RemoveChild(TNode node)
        {
            mChildren.Remove(node);
            // The removed node no longer follows this node's transform.
            node.Parent = null;
        }

        /// <summary>
        /// Walks the tree top-down. parentChanged forces this node to recompute; needUpdateChild
        /// lets a clean node pass the call on to its children.
        /// </summary>
        public void Update(bool parentChanged, bool needUpdateChild)
        {
            // Nothing changed here and no child asked, so the whole subtree is skipped.
            if (false == mNeedUpdateFromParent && false == needUpdateChild)
            {
                return;
            }

            if (parentChanged || mNeedUpdateFromParent)
            {
                UpdateFromParent();
            }

            // All children are updated when this node or its parent moved, because every child's
            // derived transform depends on it.
            if (mNeedUpdateAllChildren || parentChanged)
            {
                for (int i = 0; i < mChildren.Count; ++i)
                {
                    mChildren[i].Update(true, true);
                }

                mChildrenToUpdate.Clear();
            }
            else
            {
                for (int i = 0; i < mChildrenToUpdate.Count; ++i)
                {
                    // Only the children that asked are updated; the rest are left as they are. The
                    // child passes the call on, as the request may come from one of its children.
                    mChildrenToUpdate[i].Update(false, true);
                }

                mChildrenToUpdate.Clear();
            }

            mNeedUpdateAllChildren = false;
        }                                                                                                                                                       

        /// <summary>
        /// Per-frame update passed down to every child; it does not touch the transform.
        /// </summary>
        public virtual void Update(float dt)
        {
            for (int i = 0; i < mChildren.Count; ++i)
            {
                mChildren[i].Update(dt);
            }
        }

        //Update quaternion or rotation matrix and cachedtransform
        protected void UpdateFromParent()
        {
            if (null == mParent)
            {
                mDerivedPosition = mPosition;
                mDerivedOrientation = mOrientation;
                mDerivedScale = mScale;
                mDerivedRotation = mRotation;
            }
            else
            {
                if (true == mInheritOrientation)
                {
                    if (true == mUseRotationMatrix)
                    {
                        // Row vectors: the child's own rotation comes first, then the parent's
                        // derived one.
                        mDerivedRotation = mRotation * mParent.mDerivedRotation;
                    }
                    else
                    {
                        mDerivedOrientation = mParent.DerivedOrientation * mOrientation;
                    }
                }
                else
                {
                    if (true == mUseRotationMatrix)
                    {
                        mDerivedRotation = mRotation;
                    }
                    else
                    {
                        mDerivedOrientation = mOrientation;
                    }
                }

                if (true == mInheritScale)
                {
                    mDerivedScale = mParent.DerivedScale * mScale;
                }
                else
                {
                    mDerivedScale = mScale;
                }

                // The offset is scaled and rotated by the parent before its position is added. For
                // example, parent at (10,0,0) turned 90 degrees about Z and child at (0,5,0) gives
                // (5,0,0).
                mDerivedPosition = mParent.DerivedPosition + Vector3.TransformNormal(mPosition, mParent.WorldTransform);
            }

            mNeedUpdateFromParent = false;
            // Derived values changed, so the cached world matrix must be rebuilt.
            mNeedRebuildTransform = true;
        }

        //rebuild the node and all its children's rotation and transformation
        protected void RequireUpdate()
        {
            //Update mNeedUpdateFromParent and mNeedRebuildTransform.
            //We need these two flags to door more effectively rotation and transformation calculation
            mNeedUpdateFromParent = true;
            // Every child depends on this node, so all of them must be updated next time.
            mNeedUpdateAllChildren = true;
            mNeedRebuildTransform = true;

            if (mParent != null)
            {
                // Marks the path to the root so Update(bool, bool) reaches this node without
                // walking the whole tree.
                mParent.RequestUpdate(this);
            }

            // Lets subclasses push the new transform to their entities right away.
            UpdateTransform();
        }

        //Only request node and its parent to update
        protected void RequestUpdate(TNode node)
        {
            // A list is not needed when all children are already set to update; Contains stops the
            // same child being added twice.
            if (false == mNeedUpdateAllChildren && false == mChildrenToUpdate.Contains(node))
            {
                mChildrenToUpdate.Add(node);
            }

            if (mParent != null)
            {
                mParent.RequestUpdate(this);
            }
        }

        //Because the TNode CAN NOT be rendered, so it just CAN NOT update Entity's transform. But its subclass TSceneNode can. 
        //In order to reuse the code, we here just define this virtual function and rewrite this method in TSceneNode.
        protected virtual void UpdateTransform()
        { }

        public TNode Parent { get { return mParent; } set { mParent = value; RequireUpdate(); } }
        public List<TNode> Children { get { return mChildren; } }

        public string Name { get { return mName; } }

        public Vector3 Position { get { return mPosition; } set { mPosition = value; RequireUpdate(); } }
        public Quaternion Orientation { get { return mOrientation; } set { mOrientation = value; RequireUpdate(); } }
        /// <summary>
        /// Scale has no setter, so the local scale stays one unless a subclass changes mScale.
        /// </summary>
        public Vector3 Scale { get { return mScale; } }
        public Matrix Rotation { get { return mRotation; } set { mRotation = value; RequireUpdate(); } }

        public Vector3 DerivedPosition
        {
            get
            {
                // Derived values are recomputed on demand when read while stale.
                if (true == mNeedUpdateFromParent)
                {
                    //Update the transform info from its parent
                    UpdateFromParent();
                }

                return mDerivedPosition;
            }
        }

        public Quaternion DerivedOrientation
        {
            get
            {
                if (true == mNeedUpdateFromParent)
                {
                    //Update the transform info from its parent
                    UpdateFromParent();
                }

                return mDerivedOrientation;
            }
        }

        public Vector3 DerivedScale
        {
            get
            {
                if (true == mNeedUpdateFromParent)
                {
                    //Update the transform info from its parent
                    UpdateFromParent();
                }

                return mDerivedScale;
            }
        }

        /// <summary>
        /// Read from the cached derived values; it does not refresh them, so a caller must make
        /// sure the derived values are up to date first.
        /// </summary>
        public Matrix WorldTransform
        {
            get
            {
                if (true == mNeedRebuildTransform)
                {
                    mNeedRebuildTransform = false;

                    if(mUseRotationMatrix)
                    {
                        // Scale is applied before rotation, on both paths.
                        mCachedTransform = Matrix.CreateScale(mDerivedScale) * mDerivedRotation;
                    }
                    else
                    {
                        mCachedTransform = Matrix.CreateScale(mDerivedScale) * Matrix.CreateFromQuaternion(mDerivedOrientation);
                    }

                    // Translation is set directly, so it is never scaled or rotated.
                    mCachedTransform.Translation = mDerivedPosition;
                }

                return mCachedTransform;
            }
        }

        public bool UseRotationMatrix { get { return mUseRotationMatrix; } set { mUseRotationMatrix = value; } }
    }
}
