// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.GraphicsDevice.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The graphics device. The stand-in keeps the states and targets it is given and does no pixel work.
	/// </summary>
	public class GraphicsDevice : IDisposable
	{
		private PresentationParameters mPresentationParameters = new PresentationParameters();
		private Viewport mViewport;
		private DepthStencilBuffer mDepthStencilBuffer;
		private RenderState mRenderState = new RenderState();
		private ClipPlaneCollection mClipPlanes = new ClipPlaneCollection();
		private VertexStreamCollection mVertices = new VertexStreamCollection();
		private VertexDeclaration mVertexDeclaration;
		private IndexBuffer mIndices;

		internal GraphicsDevice(int backBufferWidth, int backBufferHeight)
		{
			mPresentationParameters.BackBufferWidth = backBufferWidth;
			mPresentationParameters.BackBufferHeight = backBufferHeight;
			mViewport.Width = backBufferWidth;
			mViewport.Height = backBufferHeight;
			mDepthStencilBuffer = new DepthStencilBuffer(this, backBufferWidth, backBufferHeight, DepthFormat.Depth24);
		}

		public PresentationParameters PresentationParameters
		{
			get { return mPresentationParameters; }
		}

		public DisplayMode DisplayMode
		{
			get { return GraphicsAdapter.DefaultAdapter.CurrentDisplayMode; }
		}

		public Viewport Viewport
		{
			get { return mViewport; }
			set { mViewport = value; }
		}

		public DepthStencilBuffer DepthStencilBuffer
		{
			get { return mDepthStencilBuffer; }
			set { mDepthStencilBuffer = value; }
		}

		public RenderState RenderState
		{
			get { return mRenderState; }
		}

		public ClipPlaneCollection ClipPlanes
		{
			get { return mClipPlanes; }
		}

		public VertexStreamCollection Vertices
		{
			get { return mVertices; }
		}

		public VertexDeclaration VertexDeclaration
		{
			get { return mVertexDeclaration; }
			set { mVertexDeclaration = value; }
		}

		public IndexBuffer Indices
		{
			get { return mIndices; }
			set { mIndices = value; }
		}

		/// <summary>
		/// Sets a render target (no pixels are drawn); at index 0 the viewport follows the target, or the back buffer for null.
		/// </summary>
		public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
		{
			// Only index 0 has any effect here, and the target itself is never stored.
			if (renderTargetIndex == 0)
			{
				mViewport = new Viewport();
				mViewport.Width = renderTarget != null ? renderTarget.Width : mPresentationParameters.BackBufferWidth;
				mViewport.Height = renderTarget != null ? renderTarget.Height : mPresentationParameters.BackBufferHeight;
				}
		}

		public void Clear(Color color)
		{
		}

		public void Clear(ClearOptions options, Color color, float depth, int stencil)
		{
		}

		/// <summary>
		/// Like Clear, these draw calls return at once without reading any argument, where XNA
		/// renders to the current target.
		/// </summary>
		public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices,
			int startIndex, int primitiveCount)
		{
		}

		public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices,
			short[] indexData, int indexOffset, int primitiveCount) where T : struct
		{
		}

		public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
		{
		}

		public void Dispose()
		{
		}
	}
}
