using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics.CollisionSystems
{
    /// <summary>
    /// Finds the touching shape pairs: a sweep over the shapes' world bounds sorted along X picks
    /// the pairs whose bounds overlap, then the narrow phase computes their contacts.
    /// </summary>
    public class SweepAndPruneCollisionSystem
    {
        private List<CollisionShape> mShapes = new List<CollisionShape>();
        private List<Contact> mContactPool = new List<Contact>();
        private List<Contact> mContacts = new List<Contact>();

        /// <summary>
        /// Gets the contacts found by the last <see cref="Detect"/>.
        /// </summary>
        internal List<Contact> Contacts
        {
            get { return mContacts; }
        }

        /// <summary>
        /// Takes the shapes of the given bodies, as they are now.
        /// </summary>
        internal void SetBodies(PhysicsComponent.RigidBodyCollection bodies)
        {
            mShapes.Clear();
            for (int i = 0; i < bodies.Count; ++i)
            {
                CollisionGroup.CollisionShapeCollection shapes = bodies[i].CollisionShapes;
                for (int j = 0; j < shapes.Count; ++j)
                {
                    mShapes.Add(shapes[j]);
                }
            }
        }

        /// <summary>
        /// Fills <see cref="Contacts"/> with the touching pairs that hold at least one moving body.
        /// </summary>
        internal void Detect()
        {
            mContacts.Clear();

            // Insertion sort on the lower X bound; the order changes little between steps.
            for (int i = 1; i < mShapes.Count; ++i)
            {
                CollisionShape shape = mShapes[i];
                float key = shape.mAABB.Min.X;
                int j = i - 1;
                while (j >= 0 && mShapes[j].mAABB.Min.X > key)
                {
                    mShapes[j + 1] = mShapes[j];
                    --j;
                }
                mShapes[j + 1] = shape;
            }

            for (int i = 0; i < mShapes.Count; ++i)
            {
                CollisionShape shape0 = mShapes[i];
                BoundingBox box0 = shape0.mAABB;
                for (int j = i + 1; j < mShapes.Count; ++j)
                {
                    CollisionShape shape1 = mShapes[j];
                    BoundingBox box1 = shape1.mAABB;
                    if (box1.Min.X > box0.Max.X)
                    {
                        break;
                    }
                    if (box1.Min.Y > box0.Max.Y || box1.Max.Y < box0.Min.Y ||
                        box1.Min.Z > box0.Max.Z || box1.Max.Z < box0.Min.Z)
                    {
                        continue;
                    }
                    // Shapes of one body never collide; neither do two bodies that do not move.
                    if (shape0.CollisionGroup == shape1.CollisionGroup ||
                        (!shape0.RigidBody.IsActive && !shape1.RigidBody.IsActive))
                    {
                        continue;
                    }

                    if (mContacts.Count == mContactPool.Count)
                    {
                        mContactPool.Add(new Contact());
                    }
                    Contact contact = mContactPool[mContacts.Count];
                    contact.Reset(shape0, shape1);
                    if (CollisionDetector.Collide(contact))
                    {
                        mContacts.Add(contact);
                    }
                }
            }
        }
    }
}
