// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.RenderState.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The device's render states; the stand-in only keeps the values.
	/// </summary>
	public class RenderState
	{
		/// <summary>
		/// Only these eight states are kept, with XNA's default values; XNA's class has many more,
		/// such as FillMode.
		/// </summary>
		private bool mAlphaBlendEnable;
		private bool mAlphaTestEnable;
		private bool mDepthBufferEnable = true;
		private bool mDepthBufferWriteEnable = true;
		private bool mStencilEnable;
		private Blend mSourceBlend = Blend.One;
		private Blend mDestinationBlend = Blend.Zero;
		private CullMode mCullMode = CullMode.CullCounterClockwiseFace;

		internal RenderState()
		{
		}

		public bool AlphaBlendEnable
		{
			get { return mAlphaBlendEnable; }
			set { mAlphaBlendEnable = value; }
		}

		public bool AlphaTestEnable
		{
			get { return mAlphaTestEnable; }
			set { mAlphaTestEnable = value; }
		}

		public bool DepthBufferEnable
		{
			get { return mDepthBufferEnable; }
			set { mDepthBufferEnable = value; }
		}

		public bool DepthBufferWriteEnable
		{
			get { return mDepthBufferWriteEnable; }
			set { mDepthBufferWriteEnable = value; }
		}

		public bool StencilEnable
		{
			get { return mStencilEnable; }
			set { mStencilEnable = value; }
		}

		public Blend SourceBlend
		{
			get { return mSourceBlend; }
			set { mSourceBlend = value; }
		}

		public Blend DestinationBlend
		{
			get { return mDestinationBlend; }
			set { mDestinationBlend = value; }
		}

		public CullMode CullMode
		{
			get { return mCullMode; }
			set { mCullMode = value; }
		}
	}
}
