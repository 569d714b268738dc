// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Vector4.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A vector with four components.
	/// </summary>
	[Serializable]
	public struct Vector4 : IEquatable<Vector4>
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public Vector4(Vector3 value, float w)
		{
			X = value.X;
			Y = value.Y;
			Z = value.Z;
			W = w;
		}

		/// <summary>
		/// Transforms the vector by a matrix (row vector times matrix).
		/// </summary>
		public static Vector4 Transform(Vector4 vector, Matrix matrix)
		{
			return new Vector4(
				vector.X * matrix.M11 + vector.Y * matrix.M21 + vector.Z * matrix.M31 + vector.W * matrix.M41,
				vector.X * matrix.M12 + vector.Y * matrix.M22 + vector.Z * matrix.M32 + vector.W * matrix.M42,
				vector.X * matrix.M13 + vector.Y * matrix.M23 + vector.Z * matrix.M33 + vector.W * matrix.M43,
				vector.X * matrix.M14 + vector.Y * matrix.M24 + vector.Z * matrix.M34 + vector.W * matrix.M44);
		}

		public bool Equals(Vector4 other)
		{
			return X == other.X && Y == other.Y && Z == other.Z && W == other.W;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector4 && Equals((Vector4)obj);
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() + Y.GetHashCode() + Z.GetHashCode() + W.GetHashCode();
		}

		public override string ToString()
		{
			return "{X:" + X + " Y:" + Y + " Z:" + Z + " W:" + W + "}";
		}

		public static bool operator ==(Vector4 value1, Vector4 value2)
		{
			return value1.Equals(value2);
		}

		public static bool operator !=(Vector4 value1, Vector4 value2)
		{
			return !value1.Equals(value2);
		}
	}
}
