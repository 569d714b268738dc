/*
 * Two full-screen post passes built on TRenderPass, each loading its own effect from content.
 * TBrightPass caches its effect parameters once and pushes source size, target size and textures
 * before each draw; its Exposure, Threshold and LuminanceTexture properties write straight into
 * the effect. Render sets the source texture, binds the target, clears it to black, draws through
 * the base pass and then unbinds the target, so the next draw goes to the back buffer.
 * TGrayScalePass only loads its effect and relies on the base class for parameter binding.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Burst.Graphics
{
    public class TBrightPass : TRenderPass
    {
        /// <summary>
        /// Each member is used as an index into mEffectParameters, so the order here must match the
        /// order in which the constructor fills that array.
        /// </summary>
        enum TParam
        {
            TargetDimension,
            SourceDimension,
            SourceTexture,
            LuminanceTexture,
            Exposure,
            Threshold
        }

        private EffectParameter[] mEffectParameters;

        private Vector2 mTargetDimensions;
        private Vector2 mSourceDimensions;

        public TBrightPass(TRenderManager renderManager)
            : base(renderManager)
        {
            mEffect = mRenderManager.Content.Load<Effect>("Effect/HDR/BrightPass");
            mEffectParameters = new EffectParameter[] {mEffect.Parameters["TargetDimensions"],
                mEffect.Parameters["SourceDimensions"],mEffect.Parameters["SourceTexture"],
                mEffect.Parameters["LuminanceTexture"],mEffect.Parameters["Exposure"], 
                mEffect.Parameters["Threshold"]};
        }

        private void SetSourceTexture(Texture2D value)
        {
            mEffectParameters[(int)TParam.SourceTexture].SetValue(value);
            // A null source gives a size of 1x1 rather than 0x0, while the null texture itself is
            // still bound.
            if (value == null)
            {
                mSourceDimensions.X = 1;
                mSourceDimensions.Y = 1;
            }
            else
            {
                mSourceDimensions.X = value.Width;
                mSourceDimensions.Y = value.Height;
            }

            mEffectParameters[(int)TParam.SourceDimension].SetValue(mSourceDimensions);
        }

        protected override void BindEffectParameters()
        {
            //not use
        }

        /// <summary>
        /// Sizes are set before the target is bound and the draw is made. The clear to black means
        /// any pixel the pass does not write comes out black. Unbinding at the end leaves the
        /// device drawing to the back buffer again.
        /// </summary>
        public override void Render(Texture2D srcTexture, RenderTarget2D renderTarget)
        {
            SetSourceTexture(srcTexture);

            GetTargetDimensions(renderTarget, out mTargetDimensions);
            mEffectParameters[(int)TParam.TargetDimension].SetValue(mTargetDimensions);

            mGraphicsDevice.SetRenderTarget(0, renderTarget);
            mGraphicsDevice.Clear(Color.Black);

            Render();

            mGraphicsDevice.SetRenderTarget(0, null);
        }

        /// <summary>
        /// Not written by Render, so it must be set before each draw that needs it.
        /// </summary>
        public Texture2D LuminanceTexture
        {
            get { return mEffectParameters[(int)TParam.LuminanceTexture].GetValueTexture2D(); }
            set { mEffectParameters[(int)TParam.LuminanceTexture].SetValue(value); }
        }

        public float Exposure
        {
            get { return mEffectParameters[(int)TParam.Exposure].GetValueSingle(); }
            set { mEffectParameters[(int)TParam.Exposure].SetValue(value); }
        }

        public float Threshold
        {
            get { return mEffectParameters[(int)TParam.Threshold].GetValueSingle(); }
            set { mEffectParameters[(int)TParam.Threshold].SetValue(value); }
        }
    }

    public class TGrayScalePass : TRenderPass
    {
        public TGrayScalePass(TRenderManager renderManager)
            : base(renderManager)
        {
            mEffect = mRenderManager.Content.Load<Effect>("Effect//GrayScalePass");
        }

        public TGrayScalePass(TRenderManager renderManager, Texture2D srcTexture, RenderTarget2D renderTarget)
            : base(renderManager, srcTexture, renderTarget)
        {
            mEffect = mRenderManager.Content.Load<Effect>("Effect//GrayScalePass");
        }

        protected override void BindEffectParameters()
        {
            base.BindEffectParameters();
            //nothing need update
        }
    }
}
