/*
 * Renders the AddRGB effect into a render target. The effect takes two inputs: the texture passed
 * to Render and a second texture set beforehand through OtherTexture. Both effect parameters are
 * looked up once in the constructor and indexed by TParam.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	public class TAddRGBPass : TRenderPass
	{
		private enum TParam
		{
			SourceTexture,
			OtherTexture,
		}

		private EffectParameter[] mEffectParameters;

		public TAddRGBPass(TRenderManager renderManager) 
			: base(renderManager)
		{
			mEffect = mRenderManager.Content.Load<Effect>("Effect/HDR/AddRGB");

			mEffectParameters = new EffectParameter[] 
			{
				mEffect.Parameters["SourceTexture1"],
				mEffect.Parameters["SourceTexture2"]
			};
		}

		protected override void BindEffectParameters()
		{

		}

		public override void Render(Texture2D srcTexture, RenderTarget2D renderTarget)
		{
			// Only the first input is set here, so OtherTexture must already hold its texture. The
			// target is unbound afterwards so later drawing goes to the back buffer.
			mEffectParameters[(int)TParam.SourceTexture].SetValue(srcTexture);

			mGraphicsDevice.SetRenderTarget(0, renderTarget);
			mGraphicsDevice.Clear(Color.Black);

			this.Render();
			
			mGraphicsDevice.SetRenderTarget(0, null);
		}

		public Texture2D OtherTexture
		{
			get
			{
				return mEffectParameters[(int)TParam.OtherTexture].GetValueTexture2D();
			}
			set
			{
				mEffectParameters[(int)TParam.OtherTexture].SetValue(value);
			}
		}
	}
}
