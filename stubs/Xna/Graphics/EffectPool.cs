// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.EffectPool.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A pool for shared effect parameters.
	/// </summary>
	public sealed class EffectPool
	{
	}
}
