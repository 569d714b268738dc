// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.MathHelper.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Common math constants and helpers.
	/// </summary>
	public static class MathHelper
	{
		public const float E = 2.718282f;
		public const float Pi = 3.141593f;
		public const float TwoPi = 6.283185f;
		public const float PiOver2 = 1.570796f;
		public const float PiOver4 = 0.7853982f;

		public static float ToRadians(float degrees)
		{
			return degrees * 0.01745329f;
		}

		public static float ToDegrees(float radians)
		{
			return radians * 57.29578f;
		}

		public static float Clamp(float value, float min, float max)
		{
			value = (value > max) ? max : value;
			value = (value < min) ? min : value;
			return value;
		}

		public static float Lerp(float value1, float value2, float amount)
		{
			return value1 + (value2 - value1) * amount;
		}

		public static float Min(float value1, float value2)
		{
			return Math.Min(value1, value2);
		}

		public static float Max(float value1, float value2)
		{
			return Math.Max(value1, value2);
		}

		public static float Distance(float value1, float value2)
		{
			return Math.Abs(value1 - value2);
		}

		public static float WrapAngle(float angle)
		{
			angle = (float)Math.IEEERemainder(angle, 6.2831854820251465);
			if (angle <= -3.141593f)
			{
				angle += 6.283185f;
			}
			else if (angle > 3.141593f)
			{
				angle -= 6.283185f;
			}
			return angle;
		}
	}
}
