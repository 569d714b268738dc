using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	/// <summary>
	/// Separable Gaussian blur: a horizontal pass into an internal target, then a vertical pass
	/// into the given target. The weights are not normalised, so Amplitude scales the result.
	/// </summary>
	public class TGaussianBlurPass : TRenderPass, IDisposable
	{
		/// <summary>
		/// Centre sample plus pairs on either side; the shader declares arrays of this size.
		/// </summary>
		private const int sSampleCount = 15;

		private float mAmplitude = 1.0f;
		private float mStandardDeviation = 2.0f;

		private float[] mSampleWeights = new float[sSampleCount];
		private Vector2[] mSampleOffsets = new Vector2[sSampleCount];

		/// <summary>
		/// Holds the horizontal result; it has the size of the source the HDR pass gives.
		/// </summary>
		private RenderTarget2D mHorizontalTarget;

		public TGaussianBlurPass(TRenderManager renderManager, int width, int height)
			: base(renderManager)
		{
			mEffect = mRenderManager.Content.Load<Effect>("Effect/HDR/GaussianBlur");

			mHorizontalTarget = new RenderTarget2D(mGraphicsDevice, width, height, 1,
				mGraphicsDevice.PresentationParameters.BackBufferFormat);
			SetWeights();
		}

		public void Dispose()
		{
			mHorizontalTarget.Dispose();
		}

		protected override void BindEffectParameters()
		{
			base.BindEffectParameters();

			mEffect.Parameters["SampleWeights"].SetValue(mSampleWeights);
			mEffect.Parameters["SampleOffsets"].SetValue(mSampleOffsets);
		}

		public override void Render(Texture2D srcTexture, RenderTarget2D renderTarget)
		{
			SetBlurStep(1.0f / srcTexture.Width, 0.0f);
			base.Render(srcTexture, mHorizontalTarget);

			Texture2D horizontal = mHorizontalTarget.GetTexture();
			SetBlurStep(0.0f, 1.0f / horizontal.Height);
			base.Render(horizontal, renderTarget);
		}

		/// <summary>
		/// Fills the weights of both directions: the centre, then each distance twice.
		/// </summary>
		private void SetWeights()
		{
			for (int i = 0; i < sSampleCount; ++i)
			{
				mSampleWeights[i] = Gaussian((i + 1) / 2);
			}
		}

		/// <summary>
		/// Fills the texture-coordinate offsets for one direction; dx and dy are one texel of the
		/// source.
		/// </summary>
		private void SetBlurStep(float dx, float dy)
		{
			mSampleOffsets[0] = Vector2.Zero;

			for (int i = 0; i < sSampleCount / 2; ++i)
			{
				Vector2 offset = new Vector2(dx, dy) * (i + 1);

				mSampleOffsets[i * 2 + 1] = offset;
				mSampleOffsets[i * 2 + 2] = -offset;
			}
		}

		private float Gaussian(float n)
		{
			float variance = mStandardDeviation * mStandardDeviation;

			return (float)(mAmplitude / Math.Sqrt(2.0 * Math.PI * variance) * Math.Exp(-(n * n) / (2.0 * variance)));
		}

		public float Amplitude
		{
			set
			{
				mAmplitude = value;
				SetWeights();
			}
		}

		public float StandardDeviation
		{
			set
			{
				mStandardDeviation = value;
				SetWeights();
			}
		}
	}
}
