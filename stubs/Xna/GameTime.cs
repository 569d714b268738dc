// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameTime.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The time of one game frame. The stand-in's loop steps a fixed 1/60 s each frame.
	/// </summary>
	public class GameTime
	{
		private TimeSpan mTotalRealTime;
		private TimeSpan mElapsedRealTime;
		private TimeSpan mTotalGameTime;
		private TimeSpan mElapsedGameTime;

		public GameTime()
		{
		}

		public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
		{
			mTotalRealTime = totalRealTime;
			mElapsedRealTime = elapsedRealTime;
			mTotalGameTime = totalGameTime;
			mElapsedGameTime = elapsedGameTime;
		}

		public TimeSpan TotalRealTime
		{
			get { return mTotalRealTime; }
			internal set { mTotalRealTime = value; }
		}

		public TimeSpan ElapsedRealTime
		{
			get { return mElapsedRealTime; }
			internal set { mElapsedRealTime = value; }
		}

		public TimeSpan TotalGameTime
		{
			get { return mTotalGameTime; }
			internal set { mTotalGameTime = value; }
		}

		public TimeSpan ElapsedGameTime
		{
			get { return mElapsedGameTime; }
			internal set { mElapsedGameTime = value; }
		}
	}
}
