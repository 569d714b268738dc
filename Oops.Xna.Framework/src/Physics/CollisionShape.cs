using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// Base class of the shapes a <see cref="RigidBody"/> collides with.
    /// </summary>
    public abstract class CollisionShape
    {
        /// <summary>
        /// The shape's centre in the body frame. It rotates with the body.
        /// </summary>
        public Vector3 OffsetPosition;

        private int mUserIndex;
        private Vector3 mPosition;
        private float mStaticFriction;
        private float mDynamicFriction;
        private float mRestitution;
        private CollisionGroup mCollisionGroup;

        /// <summary>
        /// The world-space bounds, refreshed with the shape's pose.
        /// </summary>
        internal BoundingBox mAABB;

        /// <summary>
        /// The world orientation of the shape, the one of its body.
        /// </summary>
        internal Matrix mOrientation;

        /// <summary>
        /// Gets or sets a free number for the game. It starts at 0.
        /// </summary>
        public int UserIndex
        {
            get { return mUserIndex; }
            set { mUserIndex = value; }
        }

        /// <summary>
        /// Gets or sets the world position of the shape's centre. The simulation overwrites it
        /// from the body pose and <see cref="OffsetPosition"/>.
        /// </summary>
        public Vector3 Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        /// <summary>
        /// Gets or sets the friction coefficient used while the contact does not slide.
        /// </summary>
        public float StaticFriction
        {
            get { return mStaticFriction; }
            set { mStaticFriction = value; }
        }

        /// <summary>
        /// Gets or sets the friction coefficient used while the contact slides.
        /// </summary>
        public float DynamicFriction
        {
            get { return mDynamicFriction; }
            set { mDynamicFriction = value; }
        }

        /// <summary>
        /// Gets or sets the bounciness, 0 for none and 1 for a fully elastic bounce.
        /// </summary>
        public float Restitution
        {
            get { return mRestitution; }
            set { mRestitution = value; }
        }

        /// <summary>
        /// Gets the world-space axis-aligned bounds of the shape.
        /// </summary>
        public BoundingBox AABB
        {
            get { return mAABB; }
        }

        /// <summary>
        /// Gets the collision group that holds the shape.
        /// </summary>
        public CollisionGroup CollisionGroup
        {
            get { return mCollisionGroup; }
            internal set { mCollisionGroup = value; }
        }

        /// <summary>
        /// Gets the rigid body that owns the shape.
        /// </summary>
        public RigidBody RigidBody
        {
            get { return mCollisionGroup.RigidBody; }
        }

        /// <summary>
        /// Places the shape in the world from its body's pose and refreshes its bounds.
        /// </summary>
        internal void UpdateTransform(ref Vector3 bodyPosition, ref Matrix bodyOrientation)
        {
            mOrientation = bodyOrientation;
            mPosition = bodyPosition + Vector3.TransformNormal(OffsetPosition, bodyOrientation);
            Vector3 halfSize = GetHalfSize();
            mAABB = new BoundingBox(mPosition - halfSize, mPosition + halfSize);
        }

        /// <summary>
        /// Returns the half-size of the world bounds around <see cref="Position"/>.
        /// </summary>
        internal abstract Vector3 GetHalfSize();

        /// <summary>
        /// Returns the volume of the shape.
        /// </summary>
        internal abstract float GetVolume();

        /// <summary>
        /// Returns the diagonal of the inertia tensor about the shape's centre, in the body frame,
        /// for a mass of 1.
        /// </summary>
        internal abstract Vector3 GetUnitInertia();
    }
}
