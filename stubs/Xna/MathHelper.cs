// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.MathHelper.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Common math constants and helpers.
	/// </summary>
	public static class MathHelper
	{
		/// <summary>
		/// XNA's Min, Lerp, TwoPi and PiOver2 are absent here.
		/// </summary>
		public const float Pi = 3.141593f;
		public const float PiOver4 = 0.7853982f;

		public static float ToRadians(float degrees)
		{
			return degrees * 0.01745329f;
		}

		public static float Clamp(float value, float min, float max)
		{
			value = (value > max) ? max : value;
			value = (value < min) ? min : value;
			return value;
		}

		public static float Max(float value1, float value2)
		{
			return Math.Max(value1, value2);
		}
	}
}
