// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Vector3.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A vector with three components (right-handed: Forward is -Z).
	/// </summary>
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public Vector3(float value)
		{
			X = value;
			Y = value;
			Z = value;
		}

		public static Vector3 Zero
		{
			get { return new Vector3(); }
		}

		public static Vector3 One
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 Up
		{
			get { return new Vector3(0f, 1f, 0f); }
		}

		public static Vector3 Down
		{
			get { return new Vector3(0f, -1f, 0f); }
		}

		public static Vector3 Forward
		{
			get { return new Vector3(0f, 0f, -1f); }
		}

		public float Length()
		{
			return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
		}

		public float LengthSquared()
		{
			return X * X + Y * Y + Z * Z;
		}

		public void Normalize()
		{
			float inv = 1f / (float)Math.Sqrt(X * X + Y * Y + Z * Z);
			X *= inv;
			Y *= inv;
			Z *= inv;
		}

		public static Vector3 Normalize(Vector3 value)
		{
			value.Normalize();
			return value;
		}

		public static float Dot(Vector3 vector1, Vector3 vector2)
		{
			return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;
		}

		public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
		{
			Vector3 result;
			Cross(ref vector1, ref vector2, out result);
			return result;
		}

		public static void Cross(ref Vector3 vector1, ref Vector3 vector2, out Vector3 result)
		{
			float x = vector1.Y * vector2.Z - vector1.Z * vector2.Y;
			float y = vector1.Z * vector2.X - vector1.X * vector2.Z;
			float z = vector1.X * vector2.Y - vector1.Y * vector2.X;
			result.X = x;
			result.Y = y;
			result.Z = z;
		}

		public static float Distance(Vector3 value1, Vector3 value2)
		{
			return (value1 - value2).Length();
		}

		public static float DistanceSquared(Vector3 value1, Vector3 value2)
		{
			return (value1 - value2).LengthSquared();
		}

		public static Vector3 Min(Vector3 value1, Vector3 value2)
		{
			return new Vector3(Math.Min(value1.X, value2.X), Math.Min(value1.Y, value2.Y), Math.Min(value1.Z, value2.Z));
		}

		public static Vector3 Max(Vector3 value1, Vector3 value2)
		{
			return new Vector3(Math.Max(value1.X, value2.X), Math.Max(value1.Y, value2.Y), Math.Max(value1.Z, value2.Z));
		}

		/// <summary>
		/// Transforms a direction by a matrix (no translation).
		/// </summary>
		public static Vector3 TransformNormal(Vector3 normal, Matrix matrix)
		{
			Vector3 result;
			TransformNormal(ref normal, ref matrix, out result);
			return result;
		}

		public static void TransformNormal(ref Vector3 normal, ref Matrix matrix, out Vector3 result)
		{
			float x = normal.X * matrix.M11 + normal.Y * matrix.M21 + normal.Z * matrix.M31;
			float y = normal.X * matrix.M12 + normal.Y * matrix.M22 + normal.Z * matrix.M32;
			float z = normal.X * matrix.M13 + normal.Y * matrix.M23 + normal.Z * matrix.M33;
			result.X = x;
			result.Y = y;
			result.Z = z;
		}

		public bool Equals(Vector3 other)
		{
			return X == other.X && Y == other.Y && Z == other.Z;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3 && Equals((Vector3)obj);
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() + Y.GetHashCode() + Z.GetHashCode();
		}

		public override string ToString()
		{
			return "{X:" + X + " Y:" + Y + " Z:" + Z + "}";
		}

		public static Vector3 operator -(Vector3 value)
		{
			return new Vector3(-value.X, -value.Y, -value.Z);
		}

		public static Vector3 operator +(Vector3 value1, Vector3 value2)
		{
			return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z);
		}

		public static Vector3 operator -(Vector3 value1, Vector3 value2)
		{
			return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z);
		}

		public static Vector3 operator *(Vector3 value1, Vector3 value2)
		{
			return new Vector3(value1.X * value2.X, value1.Y * value2.Y, value1.Z * value2.Z);
		}

		public static Vector3 operator *(Vector3 value, float scaleFactor)
		{
			return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
		}

		public static Vector3 operator /(Vector3 value, float divider)
		{
			float inv = 1f / divider;
			return new Vector3(value.X * inv, value.Y * inv, value.Z * inv);
		}

		public static bool operator ==(Vector3 value1, Vector3 value2)
		{
			return value1.Equals(value2);
		}

		public static bool operator !=(Vector3 value1, Vector3 value2)
		{
			return !value1.Equals(value2);
		}
	}
}
