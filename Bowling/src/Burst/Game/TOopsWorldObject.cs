/*
 * Ties a scene node to a physics rigid body so that the node follows the simulation.
 * UpdateFromBody copies the body's position and orientation onto the node unless the object is
 * static. Reset reactivates the body, and IsDisabled reports whether the physics side has frozen
 * it. UserIndex and UserIndex2 are plain integers kept for callers.
 */
using Oops.Xna.Framework.Physics;
using Oops.Xna.Framework;
using Burst.Scene;
using Microsoft.Xna.Framework;
using System;

namespace Burst.Game
{
    public class TOopsWorldObject : TWorldObject
    {
        RigidBody mBody;
        int mUserIndex;
        int mUserIndex2;

        //Properties

        public RigidBody Body
        {
            get { return mBody; }
        }

        public int UserIndex
        {
            get { return mUserIndex; }
            set { mUserIndex = value; }
        }

        public int UserIndex2
        {
            get { return mUserIndex2; }
            set { mUserIndex2 = value; }
        }

        //Public methods

        #region Constructors

        public TOopsWorldObject(uint worldID, TSceneNode sceneNode, RigidBody body)
            :
            base(worldID, sceneNode)
        {
            mBody = body;
        }

        #endregion

        /// <summary>
        /// Static objects keep whatever pose their node already has, and the body is not read for
        /// them.
        /// </summary>
        public override void UpdateFromBody(float dt)
        {
            if (!mIsStatic)
            {
                mSceneNode.Position = mBody.Position;
                mSceneNode.Rotation = mBody.Orientation;
            }
        }

        public override void AddForce(Vector3 force)
        {

        }

        public override void AddImpulse(Vector3 impulse)
        {
           
        }

        public override void Turn(Vector3 force)
        {
            
        }

        public override void Reset()
        {
            mBody.Activate();
        }

        public bool IsDisabled()
        {
            // Only the Frozen bit is tested, so other flags set alongside it do not change the
            // result.
            return (mBody.Flags & RigidBodyFlags.Frozen) == RigidBodyFlags.Frozen;
        }

    }
}
