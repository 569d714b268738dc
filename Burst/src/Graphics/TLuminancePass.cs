using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	/// <summary>
	/// Writes the average luminance of the source into the (small) render target; the HDR bright
	/// pass and tone mapping read it as their luminance texture.
	/// </summary>
	public class TLuminancePass : TRenderPass
	{
		public TLuminancePass(TRenderManager renderManager)
			: base(renderManager)
		{
			mEffect = mRenderManager.Content.Load<Effect>("Effect/HDR/Luminance");
		}
	}
}
