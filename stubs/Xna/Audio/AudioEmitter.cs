// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Audio.AudioEmitter.
namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// The source of a 3D sound.
	/// </summary>
	public class AudioEmitter
	{
		private Vector3 mPosition;
		private Vector3 mVelocity;
		private Vector3 mForward = Vector3.Forward;
		private Vector3 mUp = Vector3.Up;

		public Vector3 Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}

		public Vector3 Velocity
		{
			get { return mVelocity; }
			set { mVelocity = value; }
		}

		public Vector3 Forward
		{
			get { return mForward; }
			set { mForward = value; }
		}

		public Vector3 Up
		{
			get { return mUp; }
			set { mUp = value; }
		}
	}
}
