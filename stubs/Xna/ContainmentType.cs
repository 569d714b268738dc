// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.ContainmentType and PlaneIntersectionType.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// How one bounding volume contains another.
	/// </summary>
	public enum ContainmentType
	{
		Disjoint = 0,
		Contains = 1,
		Intersects = 2,
	}

	/// <summary>
	/// Where a bounding volume lies relative to a plane.
	/// </summary>
	public enum PlaneIntersectionType
	{
		Front = 0,
		Back = 1,
		Intersecting = 2,
	}
}
