// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Input.KeyboardState.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
	/// <summary>
	/// Which keys are held down.
	/// </summary>
	public struct KeyboardState
	{
		private ulong mKeys0;
		private ulong mKeys1;
		private ulong mKeys2;
		private ulong mKeys3;

		public KeyboardState(params Keys[] keys)
		{
			mKeys0 = 0;
			mKeys1 = 0;
			mKeys2 = 0;
			mKeys3 = 0;
			if (keys != null)
			{
				foreach (Keys key in keys)
				{
					ulong bit = 1UL << ((int)key & 63);
					switch (((int)key >> 6) & 3)
					{
						case 0: mKeys0 |= bit; break;
						case 1: mKeys1 |= bit; break;
						case 2: mKeys2 |= bit; break;
						default: mKeys3 |= bit; break;
					}
				}
			}
		}

		/// <summary>
		/// XNA's struct also has IsKeyUp and GetPressedKeys; this one offers only IsKeyDown.
		/// </summary>
		public bool IsKeyDown(Keys key)
		{
			ulong bit = 1UL << ((int)key & 63);
			switch (((int)key >> 6) & 3)
			{
				case 0: return (mKeys0 & bit) != 0;
				case 1: return (mKeys1 & bit) != 0;
				case 2: return (mKeys2 & bit) != 0;
				default: return (mKeys3 & bit) != 0;
			}
		}
	}
}
