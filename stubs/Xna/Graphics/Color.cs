// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.Color.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A 32-bit RGBA colour (in XNA 3.1 this lives in the Graphics namespace).
	/// </summary>
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		private byte mR;
		private byte mG;
		private byte mB;
		private byte mA;

		public Color(byte r, byte g, byte b)
		{
			mR = r;
			mG = g;
			mB = b;
			mA = 255;
		}

		public Color(Vector3 vector)
		{
			mR = Pack(vector.X);
			mG = Pack(vector.Y);
			mB = Pack(vector.Z);
			mA = 255;
		}

		public Color(Color rgb, float a)
		{
			mR = rgb.mR;
			mG = rgb.mG;
			mB = rgb.mB;
			mA = Pack(a);
		}

		private static byte Pack(float value)
		{
			return (byte)Math.Round(MathHelper.Clamp(value, 0f, 1f) * 255f);
		}

		public byte R
		{
			get { return mR; }
		}

		public byte G
		{
			get { return mG; }
		}

		public byte B
		{
			get { return mB; }
		}

		public byte A
		{
			get { return mA; }
		}

		public Vector4 ToVector4()
		{
			return new Vector4(mR / 255f, mG / 255f, mB / 255f, mA / 255f);
		}
		public static Color Black { get { return new Color(0, 0, 0); } }
		public static Color White { get { return new Color(255, 255, 255); } }
		public static Color Red { get { return new Color(255, 0, 0); } }
		public static Color Gray { get { return new Color(128, 128, 128); } }
		public static Color Silver { get { return new Color(192, 192, 192); } }
		public static Color Tomato { get { return new Color(255, 99, 71); } }
		public static Color Orange { get { return new Color(255, 165, 0); } }
		public static Color Yellow { get { return new Color(255, 255, 0); } }
		public static Color LawnGreen { get { return new Color(124, 252, 0); } }
		public static Color SkyBlue { get { return new Color(135, 206, 235); } }
		public static Color Aquamarine { get { return new Color(127, 255, 212); } }
		public static Color Violet { get { return new Color(238, 130, 238); } }

		public bool Equals(Color other)
		{
			return mR == other.mR && mG == other.mG && mB == other.mB && mA == other.mA;
		}

		public override bool Equals(object obj)
		{
			return obj is Color && Equals((Color)obj);
		}

		public override int GetHashCode()
		{
			return (mA << 24) | (mR << 16) | (mG << 8) | mB;
		}

		public override string ToString()
		{
			return "{R:" + mR + " G:" + mG + " B:" + mB + " A:" + mA + "}";
		}

		public static bool operator ==(Color a, Color b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Color a, Color b)
		{
			return !a.Equals(b);
		}
	}
}
