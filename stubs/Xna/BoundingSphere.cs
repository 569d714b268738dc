// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.BoundingSphere.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A sphere given by its Center and Radius.
	/// </summary>
	[Serializable]
	public struct BoundingSphere : IEquatable<BoundingSphere>
	{
		public Vector3 Center;
		public float Radius;

		public BoundingSphere(Vector3 center, float radius)
		{
			Center = center;
			Radius = radius;
		}

		/// <summary>
		/// The smallest sphere holding both spheres.
		/// </summary>
		public static BoundingSphere CreateMerged(BoundingSphere original, BoundingSphere additional)
		{
			Vector3 offset = additional.Center - original.Center;
			float distance = offset.Length();
			if (distance <= original.Radius + additional.Radius)
			{
				if (distance <= original.Radius - additional.Radius)
				{
					return original;
				}
				if (distance <= additional.Radius - original.Radius)
				{
					return additional;
				}
			}
			float leftRadius = Math.Max(original.Radius - distance, additional.Radius);
			float rightRadius = Math.Max(original.Radius + distance, additional.Radius);
			offset = offset + offset * ((leftRadius - rightRadius) / (2f * distance));
			return new BoundingSphere(original.Center + offset, (leftRadius + rightRadius) * 0.5f);
		}

		/// <summary>
		/// A sphere around the points: the widest axis pair first, then grown to hold every point.
		/// </summary>
		public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}
			List<Vector3> list = new List<Vector3>(points);
			if (list.Count == 0)
			{
				throw new ArgumentException("points");
			}
			Vector3 minX = list[0], maxX = list[0], minY = list[0], maxY = list[0], minZ = list[0], maxZ = list[0];
			foreach (Vector3 p in list)
			{
				if (p.X < minX.X) minX = p;
				if (p.X > maxX.X) maxX = p;
				if (p.Y < minY.Y) minY = p;
				if (p.Y > maxY.Y) maxY = p;
				if (p.Z < minZ.Z) minZ = p;
				if (p.Z > maxZ.Z) maxZ = p;
			}
			float dx = Vector3.DistanceSquared(maxX, minX);
			float dy = Vector3.DistanceSquared(maxY, minY);
			float dz = Vector3.DistanceSquared(maxZ, minZ);
			Vector3 a = minX;
			Vector3 b = maxX;
			if (dy > dx && dy > dz)
			{
				a = minY;
				b = maxY;
			}
			else if (dz > dx && dz > dy)
			{
				a = minZ;
				b = maxZ;
			}
			Vector3 center = (a + b) * 0.5f;
			float radius = Vector3.Distance(a, b) * 0.5f;
			foreach (Vector3 p in list)
			{
				Vector3 d = p - center;
				float length = d.Length();
				if (length > radius)
				{
					radius = (radius + length) * 0.5f;
					center += d * (1f - radius / length);
				}
			}
			return new BoundingSphere(center, radius);
		}

		public bool Equals(BoundingSphere other)
		{
			return Center == other.Center && Radius == other.Radius;
		}

		public override bool Equals(object obj)
		{
			return obj is BoundingSphere && Equals((BoundingSphere)obj);
		}

		public override int GetHashCode()
		{
			return Center.GetHashCode() + Radius.GetHashCode();
		}

		public override string ToString()
		{
			return "{Center:" + Center + " Radius:" + Radius + "}";
		}

		public static bool operator ==(BoundingSphere a, BoundingSphere b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(BoundingSphere a, BoundingSphere b)
		{
			return !a.Equals(b);
		}
	}
}
