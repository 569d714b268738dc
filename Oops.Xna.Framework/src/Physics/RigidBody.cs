using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// A rigid body of the physics simulation. Units are centimetres and seconds.
    /// </summary>
    public class RigidBody
    {
        /// <summary>
        /// The constant acceleration of the body, gravity (0, -9.8, 0) at start. The simulation
        /// adds no other gravity.
        /// </summary>
        public Vector3 Acceleration = new Vector3(0.0f, -9.8f, 0.0f);

        private RigidBodyFlags mFlags;
        private CollisionGroup mCollisionGroup;
        private object mTag;

        // The pose: mPosition is the body origin, the centre of mass sits at mCenterOfMass in the
        // body frame.
        private Vector3 mPosition;
        private Matrix mOrientation = Matrix.Identity;
        private Quaternion mRotation = Quaternion.Identity;

        private Vector3 mForce;
        private Vector3 mTorque;
        private float mLinearDamping;
        private float mAngularDamping;
        private float mLinearMotionThreshold = 1.0f;
        private float mAngularMotionThreshold = 1.0f;
        private float mRestTime;
        private Vector3 mRestVelocity;
        private Vector3 mRestAngularVelocity;

        private Vector3 mCenterOfMass;
        private Matrix mInverseInertia = Matrix.Identity;

        /// <summary>
        /// The velocity of the centre of mass.
        /// </summary>
        internal Vector3 mVelocity;

        /// <summary>
        /// The angular velocity in world space.
        /// </summary>
        internal Vector3 mAngularVelocity;

        /// <summary>
        /// The inverse of the mass.
        /// </summary>
        internal float mInverseMass = 1.0f;

        /// <summary>
        /// The world position of the centre of mass, refreshed with the pose.
        /// </summary>
        internal Vector3 mCenter;

        /// <summary>
        /// The inverse inertia tensor in world space, refreshed with the pose.
        /// </summary>
        internal Matrix mInverseInertiaWorld = Matrix.Identity;

        /// <summary>
        /// Creates a body with a mass of 1 and gravity as its acceleration.
        /// </summary>
        public RigidBody()
        {
            mCollisionGroup = new CollisionGroup(this);
        }

        /// <summary>
        /// Gets or sets the flags of the body.
        /// </summary>
        public RigidBodyFlags Flags
        {
            get { return mFlags; }
            set { mFlags = value; }
        }

        /// <summary>
        /// Gets the collision group holding the shapes of the body.
        /// </summary>
        public CollisionGroup CollisionGroup
        {
            get { return mCollisionGroup; }
        }

        /// <summary>
        /// Gets the shapes of the body.
        /// </summary>
        public CollisionGroup.CollisionShapeCollection CollisionShapes
        {
            get { return mCollisionGroup.CollisionShapes; }
        }

        /// <summary>
        /// Gets or sets a free object for the game.
        /// </summary>
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        /// <summary>
        /// Gets or sets the world position of the body origin.
        /// </summary>
        public Vector3 Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        /// <summary>
        /// Gets or sets the orientation, a rotation matrix.
        /// </summary>
        public Matrix Orientation
        {
            get { return mOrientation; }
            set
            {
                mOrientation = value;
                mRotation = Quaternion.CreateFromRotationMatrix(value);
            }
        }

        /// <summary>
        /// Gets or sets the velocity of the centre of mass.
        /// </summary>
        public Vector3 Velocity
        {
            get { return mVelocity; }
            set { mVelocity = value; }
        }

        /// <summary>
        /// Gets or sets a constant force applied at the centre of mass.
        /// </summary>
        public Vector3 Force
        {
            get { return mForce; }
            set { mForce = value; }
        }

        /// <summary>
        /// Gets or sets a constant torque in world space.
        /// </summary>
        public Vector3 Torque
        {
            get { return mTorque; }
            set { mTorque = value; }
        }

        /// <summary>
        /// Gets or sets the fraction of linear velocity lost per simulated second.
        /// </summary>
        public float LinearDamping
        {
            get { return mLinearDamping; }
            set { mLinearDamping = value; }
        }

        /// <summary>
        /// Gets or sets the fraction of angular velocity lost per simulated second.
        /// </summary>
        public float AngularDamping
        {
            get { return mAngularDamping; }
            set { mAngularDamping = value; }
        }

        /// <summary>
        /// Gets or sets the speed below which the body counts as resting.
        /// </summary>
        public float LinearMotionThreshold
        {
            get { return mLinearMotionThreshold; }
            set { mLinearMotionThreshold = value; }
        }

        /// <summary>
        /// Gets or sets the angular speed, in radians per second, below which the body counts as
        /// resting.
        /// </summary>
        public float AngularMotionThreshold
        {
            get { return mAngularMotionThreshold; }
            set { mAngularMotionThreshold = value; }
        }

        /// <summary>
        /// Gets whether the simulation moves the body: it is neither static nor frozen.
        /// </summary>
        internal bool IsActive
        {
            get { return (mFlags & (RigidBodyFlags.Static | RigidBodyFlags.Frozen)) == 0; }
        }

        /// <summary>
        /// Gets whether the body moves faster than its motion thresholds.
        /// </summary>
        internal bool IsMoving
        {
            get
            {
                return mVelocity.LengthSquared() > mLinearMotionThreshold * mLinearMotionThreshold ||
                    mAngularVelocity.LengthSquared() > mAngularMotionThreshold * mAngularMotionThreshold;
            }
        }

        /// <summary>
        /// Wakes the body so the simulation moves it again.
        /// </summary>
        public void Activate()
        {
            mFlags &= ~RigidBodyFlags.Frozen;
            mRestTime = 0.0f;
        }

        /// <summary>
        /// Places the body and its shapes.
        /// </summary>
        public void UpdateTransform(ref Vector3 position)
        {
            mPosition = position;
            UpdateTransform();
        }

        /// <summary>
        /// Places and turns the body and its shapes.
        /// </summary>
        public void UpdateTransform(ref Vector3 position, ref Matrix orientation)
        {
            mPosition = position;
            Orientation = orientation;
            UpdateTransform();
        }

        /// <summary>
        /// Fixes the mass, centre of mass and inertia from the shapes present now, each of the
        /// given density.
        /// </summary>
        public void CalculateMassProperties(float density)
        {
            CollisionGroup.CollisionShapeCollection shapes = mCollisionGroup.CollisionShapes;

            float mass = 0.0f;
            Vector3 moment = Vector3.Zero;
            float[] shapeMasses = new float[shapes.Count];
            for (int i = 0; i < shapes.Count; ++i)
            {
                float shapeMass = density * shapes[i].GetVolume();
                shapeMasses[i] = shapeMass;
                mass += shapeMass;
                moment += shapes[i].OffsetPosition * shapeMass;
            }
            mCenterOfMass = moment * (1.0f / mass);

            // Each shape's own inertia plus its offset from the centre of mass (parallel axes).
            Matrix inertia = new Matrix();
            for (int i = 0; i < shapes.Count; ++i)
            {
                float shapeMass = shapeMasses[i];
                Vector3 own = shapes[i].GetUnitInertia() * shapeMass;
                Vector3 d = shapes[i].OffsetPosition - mCenterOfMass;
                inertia.M11 += own.X + shapeMass * (d.Y * d.Y + d.Z * d.Z);
                inertia.M22 += own.Y + shapeMass * (d.X * d.X + d.Z * d.Z);
                inertia.M33 += own.Z + shapeMass * (d.X * d.X + d.Y * d.Y);
                inertia.M12 -= shapeMass * d.X * d.Y;
                inertia.M13 -= shapeMass * d.X * d.Z;
                inertia.M23 -= shapeMass * d.Y * d.Z;
            }
            inertia.M21 = inertia.M12;
            inertia.M31 = inertia.M13;
            inertia.M32 = inertia.M23;
            inertia.M44 = 1.0f;

            mInverseMass = 1.0f / mass;
            mInverseInertia = Matrix.Invert(inertia);
            UpdateTransform();
        }

        /// <summary>
        /// Refreshes the world centre of mass, the world inertia and the shapes from the pose.
        /// </summary>
        internal void UpdateTransform()
        {
            mCenter = mPosition + Vector3.TransformNormal(mCenterOfMass, mOrientation);
            mInverseInertiaWorld = Matrix.Transpose(mOrientation) * mInverseInertia * mOrientation;

            CollisionGroup.CollisionShapeCollection shapes = mCollisionGroup.CollisionShapes;
            for (int i = 0; i < shapes.Count; ++i)
            {
                shapes[i].UpdateTransform(ref mPosition, ref mOrientation);
            }
        }

        /// <summary>
        /// Adds the acceleration, force and torque of one step and applies damping.
        /// </summary>
        internal void IntegrateVelocity(float dt)
        {
            mVelocity += (Acceleration + mForce * mInverseMass) * dt;
            mAngularVelocity += Vector3.TransformNormal(mTorque, mInverseInertiaWorld) * dt;

            mVelocity *= Damp(mLinearDamping, dt);
            mAngularVelocity *= Damp(mAngularDamping, dt);
        }

        /// <summary>
        /// Moves and turns the body by one step of its velocities.
        /// </summary>
        internal void IntegratePosition(float dt)
        {
            mCenter += mVelocity * dt;

            // dq = 0.5 * (0, w) * q * dt, with w in world space.
            Vector3 w = mAngularVelocity * (0.5f * dt);
            Quaternion q = mRotation;
            q.X += w.X * mRotation.W + w.Y * mRotation.Z - w.Z * mRotation.Y;
            q.Y += w.Y * mRotation.W + w.Z * mRotation.X - w.X * mRotation.Z;
            q.Z += w.Z * mRotation.W + w.X * mRotation.Y - w.Y * mRotation.X;
            q.W -= w.X * mRotation.X + w.Y * mRotation.Y + w.Z * mRotation.Z;
            q.Normalize();
            mRotation = q;
            mOrientation = Matrix.CreateFromQuaternion(q);

            mPosition = mCenter - Vector3.TransformNormal(mCenterOfMass, mOrientation);
            UpdateTransform();
        }

        /// <summary>
        /// Freezes the body once it has stayed below its motion thresholds for the given time and
        /// its velocities have barely changed over that time. A pin that tips over from a
        /// standstill stays slow for a while but keeps speeding up, so it is not frozen.
        /// </summary>
        internal void UpdateRest(float dt, float restTimeToFreeze, float restChange)
        {
            if (IsMoving)
            {
                mRestTime = 0.0f;
                return;
            }

            if (mRestTime == 0.0f)
            {
                mRestVelocity = mVelocity;
                mRestAngularVelocity = mAngularVelocity;
            }
            mRestTime += dt;
            if (mRestTime < restTimeToFreeze)
            {
                return;
            }

            float linearChange = restChange * mLinearMotionThreshold;
            float angularChange = restChange * mAngularMotionThreshold;
            if ((mVelocity - mRestVelocity).LengthSquared() > linearChange * linearChange ||
                (mAngularVelocity - mRestAngularVelocity).LengthSquared() > angularChange * angularChange)
            {
                // Still speeding up: watch a new period.
                mRestTime = 0.0f;
                return;
            }

            mFlags |= RigidBodyFlags.Frozen;
            mVelocity = Vector3.Zero;
            mAngularVelocity = Vector3.Zero;
        }

        /// <summary>
        /// Returns the factor that keeps the given damping per second over a step.
        /// </summary>
        private static float Damp(float damping, float dt)
        {
            float factor = 1.0f - damping * dt;
            return factor > 0.0f ? factor : 0.0f;
        }
    }
}
