using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	/// <summary>
	/// Base of the full-screen post passes: draws a screen quad through mEffect, which the
	/// subclass loads in its constructor.
	/// </summary>
	public abstract class TRenderPass
	{
		protected Effect mEffect;
		protected TRenderManager mRenderManager;
		protected GraphicsDevice mGraphicsDevice;

		/// <summary>
		/// Source of the pass; the base binds it as "SourceTexture".
		/// </summary>
		protected Texture2D mSourceTexture;

		public TRenderPass(TRenderManager renderManager)
		{
			mRenderManager = renderManager;
			mGraphicsDevice = renderManager.GraphicsDevice;
		}

		public TRenderPass(TRenderManager renderManager, Texture2D srcTexture, RenderTarget2D renderTarget)
			: this(renderManager)
		{
			mSourceTexture = srcTexture;
		}

		/// <summary>
		/// Binds the source texture; subclasses add their own parameters.
		/// </summary>
		protected virtual void BindEffectParameters()
		{
			mEffect.Parameters["SourceTexture"].SetValue(mSourceTexture);
		}

		/// <summary>
		/// Draws srcTexture through the effect into renderTarget; a null target is the back
		/// buffer.
		/// </summary>
		public virtual void Render(Texture2D srcTexture, RenderTarget2D renderTarget)
		{
			mSourceTexture = srcTexture;

			mGraphicsDevice.SetRenderTarget(0, renderTarget);
			mGraphicsDevice.Clear(Color.Black);

			Render();

			// Unbinds the target so its texture can be read by the next pass.
			mGraphicsDevice.SetRenderTarget(0, null);
		}

		/// <summary>
		/// Binds the parameters and draws the full-screen quad through every pass of the effect,
		/// into whatever target is set.
		/// </summary>
		protected void Render()
		{
			BindEffectParameters();

			mEffect.Begin();

			foreach (EffectPass pass in mEffect.CurrentTechnique.Passes)
			{
				pass.Begin();
				mRenderManager.DrawQuadNoEffect(-Vector2.One, Vector2.One);
				pass.End();
			}

			mEffect.End();
		}

		/// <summary>
		/// Size of the target in pixels; a null target means the back buffer.
		/// </summary>
		protected void GetTargetDimensions(RenderTarget2D renderTarget, out Vector2 dimensions)
		{
			if (renderTarget == null)
			{
				dimensions = new Vector2(mGraphicsDevice.PresentationParameters.BackBufferWidth,
					mGraphicsDevice.PresentationParameters.BackBufferHeight);
			}
			else
			{
				dimensions = new Vector2(renderTarget.Width, renderTarget.Height);
			}
		}

		public TRenderManager RenderManager
		{
			set
			{
				mRenderManager = value;
				mGraphicsDevice = value.GraphicsDevice;
			}
		}
	}
}
