using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Oops.Xna.Framework.Physics.CollisionSystems;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// The rigid-body simulation. Each <see cref="Update"/> advances it by the frame's time
    /// times <see cref="Speed"/>, in steps small enough that fast bodies do not pass through
    /// thin ones. Units are centimetres and seconds.
    /// </summary>
    public class PhysicsComponent : GameComponent
    {
        // Longest frame time taken from one Update, in real seconds.
        private const float MaxElapsedTime = 0.1f;

        // Longest step, in simulated seconds: a ball at 180 units/s moves 1.5 units per step.
        private const float MaxStepTime = 1.0f / 120.0f;

        private const int SolverIterations = 10;

        // Approach speed below which a contact does not bounce.
        private const float RestitutionThreshold = 5.0f;

        // Sliding speed below which static friction holds.
        private const float StaticFrictionSpeed = 1.0f;

        // Share of the overlap removed per step, and the overlap left alone.
        private const float PositionCorrection = 0.1f;
        private const float AllowedPenetration = 0.05f;

        // Simulated seconds a body must stay below its motion thresholds to be frozen.
        private const float RestTimeToFreeze = 3.0f;

        // Share of its motion thresholds by which a body's velocities may change over that time.
        private const float RestChange = 0.25f;

        private SweepAndPruneCollisionSystem mCollisionSystem;
        private ICollisionCallback mCollisionCallback;
        private RigidBodyCollection mRigidBodies = new RigidBodyCollection();
        private List<Contact> mResolved = new List<Contact>();
        private bool mAsyncEnabled;
        private float mSpeed = 1.0f;

        /// <summary>
        /// Creates the simulation without a collision callback. It is not added to the game's
        /// components; the owner calls <see cref="Update"/>.
        /// </summary>
        public PhysicsComponent(Game game, SweepAndPruneCollisionSystem collisionSystem)
            : this(game, collisionSystem, null)
        {
        }

        /// <summary>
        /// Creates the simulation. It is not added to the game's components; the owner calls
        /// <see cref="Update"/>.
        /// </summary>
        public PhysicsComponent(Game game, SweepAndPruneCollisionSystem collisionSystem, ICollisionCallback collisionCallback)
            : base(game)
        {
            mCollisionSystem = collisionSystem;
            mCollisionCallback = collisionCallback;
        }

        /// <summary>
        /// Gets or sets whether stepping may leave the calling thread. The simulation always steps
        /// inside <see cref="Update"/> on the calling thread.
        /// </summary>
        public bool AsyncEnabled
        {
            get { return mAsyncEnabled; }
            set { mAsyncEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the simulated seconds per real second.
        /// </summary>
        public float Speed
        {
            get { return mSpeed; }
            set { mSpeed = value; }
        }

        /// <summary>
        /// Gets the simulated bodies.
        /// </summary>
        public RigidBodyCollection RigidBodies
        {
            get { return mRigidBodies; }
        }

        /// <summary>
        /// Advances the simulation by the frame's elapsed time times <see cref="Speed"/>.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float elapsed = Math.Min((float)gameTime.ElapsedGameTime.TotalSeconds, MaxElapsedTime) * mSpeed;
            if (elapsed <= 0.0f)
            {
                return;
            }
            int steps = (int)Math.Ceiling(elapsed / MaxStepTime);
            float dt = elapsed / steps;

            // Bodies may have been placed, and shapes added or edited, since the last update.
            for (int i = 0; i < mRigidBodies.Count; ++i)
            {
                mRigidBodies[i].UpdateTransform();
            }
            mCollisionSystem.SetBodies(mRigidBodies);

            for (int i = 0; i < steps; ++i)
            {
                Step(dt);
            }
        }

        private void Step(float dt)
        {
            for (int i = 0; i < mRigidBodies.Count; ++i)
            {
                RigidBody body = mRigidBodies[i];
                if (body.IsActive)
                {
                    body.IntegrateVelocity(dt);
                }
            }

            mCollisionSystem.Detect();
            List<Contact> contacts = mCollisionSystem.Contacts;

            // A frozen body touched by a moving one wakes up. The contacts are then found again,
            // because those of the woken body with static and frozen bodies were skipped.
            bool woken = false;
            for (int i = 0; i < contacts.Count; ++i)
            {
                Contact contact = contacts[i];
                woken |= WakeIfTouched(contact.Body0, contact.Body1);
                woken |= WakeIfTouched(contact.Body1, contact.Body0);
            }
            if (woken)
            {
                mCollisionSystem.Detect();
            }

            mResolved.Clear();
            for (int i = 0; i < contacts.Count; ++i)
            {
                Contact contact = contacts[i];
                if (mCollisionCallback != null &&
                    !mCollisionCallback.OnCollided(contact.Shape0, contact.Shape1, ref contact.Normal, contact.Points))
                {
                    continue;
                }
                if ((contact.Body0.Flags & contact.Body1.Flags & RigidBodyFlags.EnableCollisionResponse) != 0)
                {
                    contact.Prepare(dt, RestitutionThreshold, StaticFrictionSpeed, PositionCorrection, AllowedPenetration);
                    mResolved.Add(contact);
                }
            }

            for (int iteration = 0; iteration < SolverIterations; ++iteration)
            {
                for (int i = 0; i < mResolved.Count; ++i)
                {
                    mResolved[i].Solve((iteration & 1) == 1);
                }
            }

            for (int i = 0; i < mRigidBodies.Count; ++i)
            {
                RigidBody body = mRigidBodies[i];
                if (body.IsActive)
                {
                    body.IntegratePosition(dt);
                    body.UpdateRest(dt, RestTimeToFreeze, RestChange);
                }
            }
        }

        private static bool WakeIfTouched(RigidBody body, RigidBody other)
        {
            if ((body.Flags & (RigidBodyFlags.Frozen | RigidBodyFlags.Static)) == RigidBodyFlags.Frozen &&
                other.IsActive && other.IsMoving)
            {
                body.Activate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The bodies of a <see cref="PhysicsComponent"/>.
        /// </summary>
        public class RigidBodyCollection
        {
            private List<RigidBody> mBodies = new List<RigidBody>();

            internal RigidBodyCollection()
            {
            }

            /// <summary>
            /// Gets the number of bodies.
            /// </summary>
            public int Count
            {
                get { return mBodies.Count; }
            }

            /// <summary>
            /// Gets the body at an index.
            /// </summary>
            public RigidBody this[int index]
            {
                get { return mBodies[index]; }
            }

            /// <summary>
            /// Adds a body to the simulation.
            /// </summary>
            public void Add(RigidBody body)
            {
                mBodies.Add(body);
            }

            /// <summary>
            /// Takes a body out of the simulation.
            /// </summary>
            public bool Remove(RigidBody body)
            {
                return mBodies.Remove(body);
            }
        }
    }
}
