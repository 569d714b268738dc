/*
 * Records one scene node's position and rotation at a fixed sample rate and plays them back onto
 * the same node. StartRecord binds the node and resets the counters, and Record is called each
 * frame to store samples. StartReplay and Replay then step through the stored samples by elapsed
 * time until the recorded duration is used up. EndReplay jumps straight to the last sample.
 */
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
    public class TReplayObjects
    {
        public enum TState
        {
            Idle,
            Recording,
            Playing,
            PlayEnded,
        }

        /// <summary>
        /// Both statics size the buffers in the constructor, 60 x 20 = 1200 samples, so changing
        /// them affects only objects created afterwards.
        /// </summary>
        public static int sFPS = 60;
        public static float sMaxDuration = 20;

        private TSceneNode mSceneNode;
        private Vector3[] mPositions;
        private Matrix[] mRotations;

        // record
        private float mRecordInterval;
        private float mCurrentInterval;
        /// <summary>
        /// Keeps growing past sMaxDuration, and IsReplayEnded compares against it. Playback
        /// therefore lasts as long as recording ran, even though samples stop at the limit.
        /// </summary>
        private float mTotalDuration;
        private int mRecordIndex;

        // play
        private float mCurrentReplayTime;
        private Vector3 mCurrentPosition;
        private Matrix mCurrentRotation;

        private TState mState;

        // Initialization code:
        public TReplayObjects()
        {
            int capacity = (int)(sFPS * sMaxDuration);
            mPositions = new Vector3[capacity];
            mRotations = new Matrix[capacity];
            mRecordInterval = 1.0f / sFPS;
        }

        // Public member functions:
        public void StartRecord(TSceneNode sceneNode)
        {
            mSceneNode = sceneNode;
            mCurrentInterval = 0.0f;
            mTotalDuration = 0.0f;
            mRecordIndex = 0;

            mCurrentPosition = sceneNode.Position;
            mCurrentRotation = sceneNode.Rotation;
        }

        public void Record(float dt)
        {
            mCurrentInterval += dt;
            mTotalDuration += dt;

            // Once 20 seconds have passed, no more samples are stored and the state returns to
            // Idle.
            if (mTotalDuration < sMaxDuration)
            {
                while (mCurrentInterval >= mRecordInterval)
                {
                    // The interval is reduced rather than reset, so leftover time carries into the
                    // next sample, and a step longer than the interval records one sample per
                    // interval it covers.
                    mCurrentInterval -= mRecordInterval;
                    mPositions[mRecordIndex] = mSceneNode.Position;
                    mRotations[mRecordIndex] = mSceneNode.Rotation;
                    mRecordIndex++;
                }
            }
            else
            {
                mState = TState.Idle;
            }
            
        }

        public void StartReplay()
        {
            mCurrentReplayTime = 0.0f;
            mState = TState.Playing;
        }

        public void Replay(float dt)
        {
            mCurrentReplayTime += dt;
            if (!IsReplayEnded())
            {
                // Playback uses the nearest earlier sample, e.g. 0.51s gives frame 30, and holds
                // the last recorded one past the end. The fractional factor is not applied.
                float floatIndex = mCurrentReplayTime * sFPS;
                int frameIndex = System.Math.Min((int)floatIndex, mRecordIndex - 1);
                float factor = floatIndex - frameIndex;

                mSceneNode.Rotation = mRotations[frameIndex];
                mSceneNode.Position = mPositions[frameIndex];
            }
            else
            {
                mState = TState.PlayEnded;
            }
        }

        public bool IsReplayEnded()
        {
            // A replay of a 2-second recording at dt = 1/60 ends on the frame where the
            // accumulated time reaches 2.0.
            return mCurrentReplayTime >= mTotalDuration;
        }

        /// <summary>
        /// Needs at least one recorded sample, since it reads index mRecordIndex - 1. Setting the
        /// replay time to the total makes IsReplayEnded true.
        /// </summary>
        public void EndReplay()
        {
            mCurrentReplayTime = mTotalDuration;
            mSceneNode.Position = mPositions[mRecordIndex - 1];
            mSceneNode.Rotation = mRotations[mRecordIndex - 1];
        }

        public TState State
        {
            get { return mState; }
        }
    }
}
