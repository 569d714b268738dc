/*
 * Runs the ToneMapping effect over a source texture into a render target. The caller sets the
 * luminance texture and the exposure value as properties beforehand. The constructor resolves the
 * three effect parameters once. Render then binds the source, records the source and target sizes,
 * clears the target to black and draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	public class TToneMapping : TRenderPass
	{
		private enum TParam
		{
			SourceTexture,
			LuminanceTexture,
			Exposure,
		}

		private EffectParameter[] mEffectParameters;
		private Vector2 mTargetDimensions;
		private Vector2 mSourceDimensions;

		public TToneMapping(TRenderManager renderManager) 
			: base(renderManager)
		{
			mEffect = mRenderManager.Content.Load<Effect>("Effect/HDR/ToneMapping");

			mEffectParameters = new EffectParameter[] 
			{
				mEffect.Parameters["SourceTexture"],
				mEffect.Parameters["LuminanceTexture"],
				mEffect.Parameters["Exposure"]
			};
		}

		protected override void BindEffectParameters()
		{

		}

		/// <summary>
		/// Render target 0 is unbound on return so later drawing goes to the back buffer.
		/// </summary>
		public override void Render(Texture2D srcTexture, RenderTarget2D renderTarget)
		{
			SetSourceTexture(srcTexture);
			GetTargetDimensions(renderTarget, out mTargetDimensions);

			mGraphicsDevice.SetRenderTarget(0, renderTarget);
			mGraphicsDevice.Clear(Color.Black);

			this.Render();
			
			mGraphicsDevice.SetRenderTarget(0, null);
		}

		private void SetSourceTexture(Texture2D value)
		{
			mEffectParameters[(int)TParam.SourceTexture].SetValue(value);
			// A null texture is recorded as 1 by 1, since there are no dimensions to read from it.
			if (value == null)
			{
				mSourceDimensions.X = 1.0f;
				mSourceDimensions.Y = 1.0f;
			}
			else
			{
				mSourceDimensions.X = value.Width;
				mSourceDimensions.Y = value.Height;
			}
		}

		public Texture2D LuminanceTexture
		{
			get
			{
				return mEffectParameters[(int)TParam.LuminanceTexture].GetValueTexture2D();
			}
			set
			{
				mEffectParameters[(int)TParam.LuminanceTexture].SetValue(value);
			}
		}

		/// <summary>
		/// Reads and writes go straight to the effect parameter, so the value persists across
		/// Render calls until it is changed.
		/// </summary>
		public float Exposure
		{
			get
			{
				return mEffectParameters[(int)TParam.Exposure].GetValueSingle();
			}

			set 
			{ 
				mEffectParameters[(int)TParam.Exposure].SetValue(value);
			}
		}
	}
}
