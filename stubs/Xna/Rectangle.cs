// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Rectangle.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// An integer rectangle: top-left corner, width and height.
	/// </summary>
	[Serializable]
	public struct Rectangle : IEquatable<Rectangle>
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public Rectangle(int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Only Bottom is given here; XNA also has Left, Right and Top.
		/// </summary>
		public int Bottom
		{
			get { return Y + Height; }
		}

		public bool Equals(Rectangle other)
		{
			return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
		}

		public override bool Equals(object obj)
		{
			return obj is Rectangle && Equals((Rectangle)obj);
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() + Y.GetHashCode() + Width.GetHashCode() + Height.GetHashCode();
		}

		public override string ToString()
		{
			return "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + "}";
		}

		public static bool operator ==(Rectangle a, Rectangle b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Rectangle a, Rectangle b)
		{
			return !a.Equals(b);
		}
	}
}
