// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.PresentationParameters.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The back buffer's settings.
	/// </summary>
	public class PresentationParameters
	{
		/// <summary>
		/// Only these five back buffer settings are kept; XNA's class has more, such as
		/// IsFullScreen.
		/// </summary>
		private int mBackBufferWidth;
		private int mBackBufferHeight;
		private SurfaceFormat mBackBufferFormat = SurfaceFormat.Color;
		private MultiSampleType mMultiSampleType = MultiSampleType.None;
		private int mMultiSampleQuality;

		public int BackBufferWidth
		{
			get { return mBackBufferWidth; }
			set { mBackBufferWidth = value; }
		}

		public int BackBufferHeight
		{
			get { return mBackBufferHeight; }
			set { mBackBufferHeight = value; }
		}

		public SurfaceFormat BackBufferFormat
		{
			get { return mBackBufferFormat; }
			set { mBackBufferFormat = value; }
		}

		public MultiSampleType MultiSampleType
		{
			get { return mMultiSampleType; }
			set { mMultiSampleType = value; }
		}

		public int MultiSampleQuality
		{
			get { return mMultiSampleQuality; }
			set { mMultiSampleQuality = value; }
		}
	}
}
