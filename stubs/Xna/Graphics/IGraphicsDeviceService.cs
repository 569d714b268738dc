// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The service that hands out the game's graphics device.
	/// </summary>
	public interface IGraphicsDeviceService
	{
		GraphicsDevice GraphicsDevice { get; }
	}
}
