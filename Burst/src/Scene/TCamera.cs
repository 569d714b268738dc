using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Burst.Render3D;

namespace Burst.Scene
{
    /// <summary>
    /// Perspective camera given by a position and a look direction. Moving the position keeps the
    /// direction, so the camera slides without turning; LookAt turns it.
    /// </summary>
    public class TCamera
    {
        private Vector3 mPosition = Vector3.Zero;
        /// <summary>
        /// Unit look direction; it starts along -Z, XNA's forward.
        /// </summary>
        private Vector3 mDirection = Vector3.Forward;
        private Vector3 mUp = Vector3.Up;

        private float mFieldOfView = MathHelper.PiOver4;
        private float mAspectRatio = 1.0f;
        private float mNearPlaneDist = 1.0f;
        private float mFarPlaneDist = 1000.0f;

        private Matrix mView = Matrix.Identity;
        private Matrix mProjection = Matrix.Identity;

        private List<TPointLight> mActivePointLights = new List<TPointLight>();
        /// <summary>
        /// Filled each frame by TSceneManager.Update with the entities of the visible nodes.
        /// </summary>
        private List<TEntity> mEntitiesToRender = new List<TEntity>();

        public TCamera()
        {
        }

        public void SetFOV(float fieldOfView, float aspectRatio, float nearPlaneDist, float farPlaneDist)
        {
            mFieldOfView = fieldOfView;
            mAspectRatio = aspectRatio;
            mNearPlaneDist = nearPlaneDist;
            mFarPlaneDist = farPlaneDist;
        }

        /// <summary>
        /// Turns the camera toward target from its current position.
        /// </summary>
        public void LookAt(Vector3 target, Vector3 up)
        {
            mDirection = Vector3.Normalize(target - mPosition);
            mUp = up;
        }

        /// <summary>
        /// View and Projection hold the values of the last call, so call this after moving the
        /// camera and before reading them.
        /// </summary>
        public void UpdateMatrices()
        {
            mView = Matrix.CreateLookAt(mPosition, mPosition + mDirection, mUp);
            mProjection = Matrix.CreatePerspectiveFieldOfView(mFieldOfView, mAspectRatio, mNearPlaneDist, mFarPlaneDist);
        }

        public Vector3 Position { get { return mPosition; } set { mPosition = value; } }

        public Matrix View { get { return mView; } }
        public Matrix Projection { get { return mProjection; } }

        public float NearPlaneDist { get { return mNearPlaneDist; } }
        public float FarPlaneDist { get { return mFarPlaneDist; } }

        public List<TPointLight> ActivePointLights { get { return mActivePointLights; } }
        public List<TEntity> EntitiesToRender { get { return mEntitiesToRender; } }
    }
}
