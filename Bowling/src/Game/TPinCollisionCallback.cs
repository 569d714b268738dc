/*
 * Plays the sounds of a throw from physics contacts. Each contact pair is sorted by
 * CollisionShape.UserIndex into pin and ball shapes. A ball touching anything other than a pin
 * starts the rolling sounds. A ball touching a pin plays either a one-time strike cue or a pin
 * hit, and two pins touching each play a hit. One-time flags are kept on the game state and on the
 * world objects, so each of these sounds plays once per flagged object.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Burst.Audio;
using Burst.GUI;
using Burst.Game;
using Burst.Scene;
using Oops.Xna.Framework;
using Oops.Xna.Framework.Physics;
using Burst.Render3D;

namespace Bowling.Game
{
    public class TPinCollisionCallback : ICollisionCallback
    {
        /// <summary>
        /// The values stored in CollisionShape.UserIndex.
        /// </summary>
        public enum TCollisionType
        {
            Pin = 1,
            Ball = 2,
        }

        private TBowlingState mGameState;
        private Random mRandom;

        private AudioEmitter mAudioEmitter;

        private TCue3D mBall3DCue;

        public TPinCollisionCallback(TBowlingState gameState)
        {
            mGameState = gameState;
            mRandom = new Random();
            mAudioEmitter = new AudioEmitter();
        }

        public bool OnCollided(CollisionShape shape0,
                             CollisionShape shape1,
                             ref Vector3 normal,
                             IList<CollisionPoint> points)
        {
            CollisionShape pinCollisionShape = null;
            CollisionShape pin2CollisionShape = null;
            CollisionShape ballCollisionShape = null;

            // With two pins, shape0 becomes the first pin and shape1 the second. A single pin
            // lands in pinCollisionShape whichever side it is on.
            if (shape0.UserIndex == (int)TCollisionType.Pin)
            {
                pinCollisionShape = shape0;
            }

            if (shape1.UserIndex == (int)TCollisionType.Pin)
            {
                if (pinCollisionShape != null)
                {
                    pin2CollisionShape = shape1;
                }
                else
                {
                    pinCollisionShape = shape1;
                }
            }

            if (shape0.UserIndex == (int)TCollisionType.Ball)
            {
                ballCollisionShape = shape0;
            }
            else if (shape1.UserIndex == (int)TCollisionType.Ball)
            {
                ballCollisionShape = shape1;
            }

            if (ballCollisionShape != null && pinCollisionShape == null)
            {
                // Rolling ball sound
                mAudioEmitter.Position = ballCollisionShape.Position;
                // BallObject.UserIndex acts as a played flag: SE_3 at the contact point and SE_1
                // through the emitter start only on the first non-pin contact while it is zero.
                if (mGameState.BallObject.UserIndex == 0)
                {
                    mGameState.BallObject.UserIndex = 1;
                    TAudioManager.PlayCue3D("SE_3", ballCollisionShape.Position);
                    mBall3DCue = TAudioManager.PlayCue3D("SE_1", mAudioEmitter);
                }
            }

            if (ballCollisionShape != null && pinCollisionShape != null)
            {
                // The strike cue needs four things: no strike cue played yet, more than five pins
                // counted by GetValidPinCount, the ball within 35 units of the first pin position
                // on X, and the ball above Y = -5. Any other ball-pin contact is a normal pin hit.
                if (!mGameState.HasPlayedStrikeSound &&
                    mGameState.GetValidPinCount() > 5 &&
                    Math.Abs(ballCollisionShape.Position.X - mGameState.PinPositions[0].X) < 35f &&
                    ballCollisionShape.Position.Y > -5)
                {
                    int index = mRandom.Next(0, sStrikeSoundNames.Length);
                    index = 2;
                    TAudioManager.PlayCue2D(sStrikeSoundNames[index]);
                    mGameState.HasPlayedStrikeSound = true;
                }
                else
                {
                    ProcessPinHit(pinCollisionShape);
                }
            }
            else if (pin2CollisionShape != null)
            {
                ProcessPinHit(pinCollisionShape);
                ProcessPinHit(pin2CollisionShape);
            }
            // Returns true for every pair, whatever sound was chosen.
            return true;
        }

        private void ProcessPinHit(CollisionShape pin)
        {
            TOopsWorldObject oopsObj = pin.RigidBody.Tag as TOopsWorldObject;
            // UserIndex2 marks a pin that has already sounded. A pin sounds only when its body's
            // speed is above 10, because the squared speed is tested against 100.
            if (oopsObj.UserIndex2 == 0
                && pin.CollisionGroup.RigidBody.Velocity.LengthSquared() > 100f)
            {
                oopsObj.UserIndex2 = 1;
                int index = mRandom.Next(0, sHitSoundNames.Length);
                TAudioManager.PlayCue3D(sHitSoundNames[index], pin.Position);
            }
        }

        private static string[] sStrikeSoundNames = { "SE_11a", "SE_11b", "SE_11c" };
        private static string[] sHitSoundNames = { "SE_2j", "SE_2k", "SE_2l", "SE_2m" };
    }
}
