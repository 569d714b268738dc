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

		public Plane(float a, float b, float c, float d)
		{
			Normal = new Vector3(a, b, c);
			D = d;
		}

		public Plane(Vector3 normal, float d)
		{
			Normal = normal;
			D = d;
		}

		public Plane(Vector4 value)
		{
			Normal = new Vector3(value.X, value.Y, value.Z);
			D = value.W;
		}

		public Plane(Vector3 point1, Vector3 point2, Vector3 point3)
		{
			Normal = Vector3.Normalize(Vector3.Cross(point2 - point1, point3 - point1));
			D = -Vector3.Dot(Normal, point1);
		}

		public float DotCoordinate(Vector3 value)
		{
			return Vector3.Dot(Normal, value) + D;
		}

		public float DotNormal(Vector3 value)
		{
			return Vector3.Dot(Normal, value);
		}

		public void Normalize()
		{
			float inv = 1f / Normal.Length();
			Normal *= inv;
			D *= inv;
		}

		public PlaneIntersectionType Intersects(BoundingSphere sphere)
		{
			float distance = DotCoordinate(sphere.Center);
			if (distance > sphere.Radius)
			{
				return PlaneIntersectionType.Front;
			}
			if (distance < -sphere.Radius)
			{
				return PlaneIntersectionType.Back;
			}
			return PlaneIntersectionType.Intersecting;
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
