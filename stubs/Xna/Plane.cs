// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Plane.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A plane: points p with Dot(Normal, p) + D = 0.
	/// </summary>
	[Serializable]
	public struct Plane : IEquatable<Plane>
	{
		public Vector3 Normal;
		public float D;

		/// <summary>
		/// Only this constructor exists here, unlike XNA, which has others.
		/// </summary>
		public Plane(Vector4 value)
		{
			Normal = new Vector3(value.X, value.Y, value.Z);
			D = value.W;
		}

		public bool Equals(Plane other)
		{
			return Normal == other.Normal && D == other.D;
		}

		public override bool Equals(object obj)
		{
			return obj is Plane && Equals((Plane)obj);
		}

		public override int GetHashCode()
		{
			return Normal.GetHashCode() + D.GetHashCode();
		}

		public override string ToString()
		{
			return "{Normal:" + Normal + " D:" + D + "}";
		}

		public static bool operator ==(Plane lhs, Plane rhs)
		{
			return lhs.Equals(rhs);
		}

		public static bool operator !=(Plane lhs, Plane rhs)
		{
			return !lhs.Equals(rhs);
		}
	}
}
