using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Oops.Xna.Framework.Physics
{
    /// <summary>
    /// The contact of one touching shape pair in one step: its normal, its points and the data
    /// the impulse solver keeps for it. Instances and their points are pooled and reused.
    /// </summary>
    internal class Contact
    {
        /// <summary>
        /// Most points a contact keeps.
        /// </summary>
        internal const int MaxPoints = 4;

        internal CollisionShape Shape0;
        internal CollisionShape Shape1;
        internal RigidBody Body0;
        internal RigidBody Body1;

        /// <summary>
        /// The unit normal, pointing from <see cref="Shape0"/> toward <see cref="Shape1"/>.
        /// </summary>
        internal Vector3 Normal;

        internal List<CollisionPoint> Points = new List<CollisionPoint>(MaxPoints);

        // Solver data: the inverse masses of the two bodies for this step (0 for a body that does
        // not move), the friction directions and the combined material.
        internal float InverseMass0;
        internal float InverseMass1;
        internal Matrix InverseInertia0;
        internal Matrix InverseInertia1;
        internal Vector3 Tangent1;
        internal Vector3 Tangent2;
        internal float Friction;

        private CollisionPoint[] mPointPool = new CollisionPoint[MaxPoints];

        internal Contact()
        {
            for (int i = 0; i < MaxPoints; ++i)
            {
                mPointPool[i] = new CollisionPoint();
            }
        }

        /// <summary>
        /// Starts the contact of a new pair.
        /// </summary>
        internal void Reset(CollisionShape shape0, CollisionShape shape1)
        {
            Shape0 = shape0;
            Shape1 = shape1;
            Body0 = shape0.RigidBody;
            Body1 = shape1.RigidBody;
            Points.Clear();
        }

        /// <summary>
        /// Adds a point; the detector adds at most MaxPoints.
        /// </summary>
        internal void AddPoint(Vector3 position, float depth)
        {
            CollisionPoint point = mPointPool[Points.Count];
            point.Position = position;
            point.Depth = depth;
            Points.Add(point);
        }

        /// <summary>
        /// Swaps the two shapes so that the normal keeps pointing from the first to the second.
        /// </summary>
        internal void Swap()
        {
            CollisionShape shape = Shape0;
            Shape0 = Shape1;
            Shape1 = shape;
            RigidBody body = Body0;
            Body0 = Body1;
            Body1 = body;
            Normal = -Normal;
        }

        /// <summary>
        /// Computes the per-point solver data before the impulse iterations.
        /// </summary>
        internal void Prepare(float dt, float restitutionThreshold, float staticFrictionSpeed,
            float positionCorrection, float allowedPenetration)
        {
            if (Body0.IsActive)
            {
                InverseMass0 = Body0.mInverseMass;
                InverseInertia0 = Body0.mInverseInertiaWorld;
            }
            else
            {
                InverseMass0 = 0.0f;
                InverseInertia0 = new Matrix();
            }
            if (Body1.IsActive)
            {
                InverseMass1 = Body1.mInverseMass;
                InverseInertia1 = Body1.mInverseInertiaWorld;
            }
            else
            {
                InverseMass1 = 0.0f;
                InverseInertia1 = new Matrix();
            }

            // A fixed friction basis around the normal.
            if (Math.Abs(Normal.X) > 0.57f)
            {
                Tangent1 = new Vector3(Normal.Y, -Normal.X, 0.0f);
            }
            else
            {
                Tangent1 = new Vector3(0.0f, Normal.Z, -Normal.Y);
            }
            Tangent1.Normalize();
            Tangent2 = Vector3.Cross(Normal, Tangent1);

            // The less bouncy shape sets the bounce; friction is the geometric mean.
            float restitution = Math.Min(Shape0.Restitution, Shape1.Restitution);
            float staticFriction = (float)Math.Sqrt(Shape0.StaticFriction * Shape1.StaticFriction);
            float dynamicFriction = (float)Math.Sqrt(Shape0.DynamicFriction * Shape1.DynamicFriction);

            float slideSpeed = 0.0f;
            for (int i = 0; i < Points.Count; ++i)
            {
                CollisionPoint point = Points[i];
                point.Offset0 = point.Position - Body0.mCenter;
                point.Offset1 = point.Position - Body1.mCenter;
                point.NormalMass = 1.0f / EffectiveMass(point, ref Normal);
                point.TangentMass1 = 1.0f / EffectiveMass(point, ref Tangent1);
                point.TangentMass2 = 1.0f / EffectiveMass(point, ref Tangent2);
                point.NormalImpulse = 0.0f;
                point.TangentImpulse1 = 0.0f;
                point.TangentImpulse2 = 0.0f;

                Vector3 velocity = RelativeVelocity(point);
                float normalSpeed = Vector3.Dot(velocity, Normal);
                slideSpeed = Math.Max(slideSpeed, (velocity - Normal * normalSpeed).Length());

                // A bounce only for a real impact, so resting contacts stay quiet; otherwise a
                // gentle push out of the overlap.
                float bias = 0.0f;
                if (normalSpeed < -restitutionThreshold)
                {
                    bias = -restitution * normalSpeed;
                }
                float push = positionCorrection / dt * (point.Depth - allowedPenetration);
                point.Bias = Math.Max(bias, push);
            }
            Friction = slideSpeed < staticFrictionSpeed ? staticFriction : dynamicFriction;
        }

        /// <summary>
        /// One impulse iteration over the points: non-penetration, then friction. Alternate
        /// iterations go through the points backwards, so no corner of a resting face is favoured.
        /// </summary>
        internal void Solve(bool reverse)
        {
            for (int n = 0; n < Points.Count; ++n)
            {
                CollisionPoint point = Points[reverse ? Points.Count - 1 - n : n];

                Vector3 velocity = RelativeVelocity(point);
                float impulse = point.NormalMass * (point.Bias - Vector3.Dot(velocity, Normal));
                float total = Math.Max(point.NormalImpulse + impulse, 0.0f);
                impulse = total - point.NormalImpulse;
                point.NormalImpulse = total;
                ApplyImpulse(point, Normal * impulse);

                velocity = RelativeVelocity(point);
                float total1 = point.TangentImpulse1 - point.TangentMass1 * Vector3.Dot(velocity, Tangent1);
                float total2 = point.TangentImpulse2 - point.TangentMass2 * Vector3.Dot(velocity, Tangent2);
                float limit = Friction * point.NormalImpulse;
                float length = (float)Math.Sqrt(total1 * total1 + total2 * total2);
                if (length > limit)
                {
                    float scale = limit / length;
                    total1 *= scale;
                    total2 *= scale;
                }
                ApplyImpulse(point, Tangent1 * (total1 - point.TangentImpulse1) + Tangent2 * (total2 - point.TangentImpulse2));
                point.TangentImpulse1 = total1;
                point.TangentImpulse2 = total2;
            }
        }

        private Vector3 RelativeVelocity(CollisionPoint point)
        {
            return Body1.mVelocity + Vector3.Cross(Body1.mAngularVelocity, point.Offset1) -
                Body0.mVelocity - Vector3.Cross(Body0.mAngularVelocity, point.Offset0);
        }

        private void ApplyImpulse(CollisionPoint point, Vector3 impulse)
        {
            Body0.mVelocity -= impulse * InverseMass0;
            Body0.mAngularVelocity -= Vector3.TransformNormal(Vector3.Cross(point.Offset0, impulse), InverseInertia0);
            Body1.mVelocity += impulse * InverseMass1;
            Body1.mAngularVelocity += Vector3.TransformNormal(Vector3.Cross(point.Offset1, impulse), InverseInertia1);
        }

        private float EffectiveMass(CollisionPoint point, ref Vector3 direction)
        {
            Vector3 turn0 = Vector3.TransformNormal(Vector3.Cross(point.Offset0, direction), InverseInertia0);
            Vector3 turn1 = Vector3.TransformNormal(Vector3.Cross(point.Offset1, direction), InverseInertia1);
            return InverseMass0 + InverseMass1 +
                Vector3.Dot(Vector3.Cross(turn0, point.Offset0) + Vector3.Cross(turn1, point.Offset1), direction);
        }
    }
}
