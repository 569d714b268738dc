// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.ClipPlane and ClipPlaneCollection.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One user clip plane of the device.
	/// </summary>
	public sealed class ClipPlane
	{
		private bool mIsEnabled;
		private Plane mPlane;

		internal ClipPlane()
		{
		}

		public bool IsEnabled
		{
			get { return mIsEnabled; }
			set { mIsEnabled = value; }
		}

		public Plane Plane
		{
			get { return mPlane; }
			set { mPlane = value; }
		}
	}

	/// <summary>
	/// The device's 32 user clip planes.
	/// </summary>
	public sealed class ClipPlaneCollection
	{
		private ClipPlane[] mPlanes = new ClipPlane[32];

		internal ClipPlaneCollection()
		{
			for (int i = 0; i < mPlanes.Length; i++)
			{
				mPlanes[i] = new ClipPlane();
			}
		}

		public ClipPlane this[int index]
		{
			get { return mPlanes[index]; }
		}
	}
}
