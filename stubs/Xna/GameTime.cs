// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameTime.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The time of one game frame. The stand-in's loop steps a fixed 1/60 s each frame.
	/// </summary>
	public class GameTime
	{
		private TimeSpan mElapsedGameTime;

		public TimeSpan ElapsedGameTime
		{
			get { return mElapsedGameTime; }
			internal set { mElapsedGameTime = value; }
		}
	}
}
