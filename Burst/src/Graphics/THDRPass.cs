using System;

using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	/// <summary>
	/// HDR chain: measure the scene's luminance, keep the bright parts, blur them, add them back to
	/// the scene and tone-map the sum into the target.
	/// </summary>
	public class THDRPass : TRenderPass, IDisposable
	{
		private TLuminancePass mLuminancePass;
		private TBrightPass mBrightPass;
		private TGaussianBlurPass mGaussianBlur;
		private TAddRGBPass mAddRGBPass;
		private TToneMapping mToneMapping;

		/// <summary>
		/// One texel holding the scene's average luminance.
		/// </summary>
		private RenderTarget2D mLuminanceTarget;
		private RenderTarget2D mBrightTarget;
		private RenderTarget2D mBlurTarget;
		private RenderTarget2D mAddTarget;

		public THDRPass(TRenderManager renderManager, int width, int height)
			: base(renderManager)
		{
			SurfaceFormat format = mGraphicsDevice.PresentationParameters.BackBufferFormat;

			mLuminanceTarget = new RenderTarget2D(mGraphicsDevice, 1, 1, 1, format);
			mBrightTarget = new RenderTarget2D(mGraphicsDevice, width, height, 1, format);
			mBlurTarget = new RenderTarget2D(mGraphicsDevice, width, height, 1, format);
			mAddTarget = new RenderTarget2D(mGraphicsDevice, width, height, 1, format);

			mLuminancePass = new TLuminancePass(renderManager);
			mBrightPass = new TBrightPass(renderManager);
			mGaussianBlur = new TGaussianBlurPass(renderManager, width, height);
			mAddRGBPass = new TAddRGBPass(renderManager);
			mToneMapping = new TToneMapping(renderManager);
		}

		public void Dispose()
		{
			mGaussianBlur.Dispose();

			mLuminanceTarget.Dispose();
			mBrightTarget.Dispose();
			mBlurTarget.Dispose();
			mAddTarget.Dispose();
		}

		/// <summary>
		/// Runs the whole chain from srcTexture; a null target is the back buffer.
		/// </summary>
		public override void Render(Texture2D srcTexture, RenderTarget2D renderTarget)
		{
			mLuminancePass.Render(srcTexture, mLuminanceTarget);
			Texture2D luminance = mLuminanceTarget.GetTexture();

			mBrightPass.LuminanceTexture = luminance;
			mBrightPass.Render(srcTexture, mBrightTarget);

			mGaussianBlur.Render(mBrightTarget.GetTexture(), mBlurTarget);

			mAddRGBPass.OtherTexture = mBlurTarget.GetTexture();
			mAddRGBPass.Render(srcTexture, mAddTarget);

			mToneMapping.LuminanceTexture = luminance;
			mToneMapping.Render(mAddTarget.GetTexture(), renderTarget);
		}

		/// <summary>
		/// Used by both the bright pass and the tone mapping.
		/// </summary>
		public float Exposure
		{
			set
			{
				mBrightPass.Exposure = value;
				mToneMapping.Exposure = value;
			}
		}

		public float BrightnessThreshold
		{
			set { mBrightPass.Threshold = value; }
		}

		public TGaussianBlurPass GaussianBlur
		{
			get { return mGaussianBlur; }
		}
	}
}
