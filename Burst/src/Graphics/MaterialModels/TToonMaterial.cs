using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics.MaterialModels
{
	/// <summary>
	/// Material drawn with the toon effect; it draws like any other material, and the material
	/// manager keeps it in its own map.
	/// </summary>
	public class TToonMaterial : TMaterial
	{
		public TToonMaterial(string key, ContentManager contentManager, TRenderManager renderManager, Effect effect)
			: base(key, contentManager, renderManager, effect)
		{
		}
	}
}
