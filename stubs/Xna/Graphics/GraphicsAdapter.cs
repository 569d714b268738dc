// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.GraphicsAdapter.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The display adapter; the stand-in supports every format.
	/// </summary>
	public sealed class GraphicsAdapter
	{
		private static readonly GraphicsAdapter sDefaultAdapter = new GraphicsAdapter();

		private GraphicsAdapter()
		{
		}

		public static GraphicsAdapter DefaultAdapter
		{
			get { return sDefaultAdapter; }
		}

		public DisplayMode CurrentDisplayMode
		{
			get { return new DisplayMode(); }
		}

		public bool CheckDeviceFormat(DeviceType deviceType, SurfaceFormat adapterFormat, TextureUsage usage,
			QueryUsages queryUsages, ResourceType resourceType, SurfaceFormat checkFormat)
		{
			return true;
		}
	}
}
