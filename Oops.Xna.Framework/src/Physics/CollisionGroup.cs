using System.Collections.Generic;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// The collision shapes of one <see cref="RigidBody"/>. Shapes of the same group never
    /// collide with each other.
    /// </summary>
    public class CollisionGroup
    {
        private RigidBody mRigidBody;
        private CollisionShapeCollection mCollisionShapes;

        /// <summary>
        /// Creates the group of a body.
        /// </summary>
        internal CollisionGroup(RigidBody rigidBody)
        {
            mRigidBody = rigidBody;
            mCollisionShapes = new CollisionShapeCollection(this);
        }

        /// <summary>
        /// Gets the shapes of the group.
        /// </summary>
        public CollisionShapeCollection CollisionShapes
        {
            get { return mCollisionShapes; }
        }

        /// <summary>
        /// Gets the body that owns the group.
        /// </summary>
        public RigidBody RigidBody
        {
            get { return mRigidBody; }
        }

        /// <summary>
        /// The list of shapes of a <see cref="CollisionGroup"/>.
        /// </summary>
        public class CollisionShapeCollection
        {
            private CollisionGroup mOwner;
            private List<CollisionShape> mShapes = new List<CollisionShape>();

            internal CollisionShapeCollection(CollisionGroup owner)
            {
                mOwner = owner;
            }

            /// <summary>
            /// Gets the number of shapes.
            /// </summary>
            public int Count
            {
                get { return mShapes.Count; }
            }

            /// <summary>
            /// Gets the shape at an index.
            /// </summary>
            public CollisionShape this[int index]
            {
                get { return mShapes[index]; }
            }

            /// <summary>
            /// Adds a shape to the group.
            /// </summary>
            public void Add(CollisionShape shape)
            {
                shape.CollisionGroup = mOwner;
                mShapes.Add(shape);
            }

            /// <summary>
            /// Removes every shape from the group.
            /// </summary>
            public void Clear()
            {
                mShapes.Clear();
            }
        }
    }
}
