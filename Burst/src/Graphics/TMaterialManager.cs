/*
 * Caches materials by string key in two dictionaries, one for Phong materials and one for toon
 * materials. Each material is created on first request and the same object is returned afterwards.
 * Entities fetch materials through the Get methods and queue instances on them. DrawAllMaterials
 * then draws every cached material in an opaque pass and a translucent pass. ClearWorldMatrices
 * resets each material's instances, and ClearAllMaterial empties the whole cache.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Burst.Graphics.MaterialModels;

namespace Burst.Graphics
{
	public class TMaterialManager
	{
		private ContentManager mContentManager;
		private TEffectManager mEffectManager;
		private TRenderManager mRenderManager;
		private Dictionary<string, TMaterial> mMaterialMap = 
						new Dictionary<string, TMaterial>();
		private Dictionary<string, TToonMaterial> mToonMaterialMap =
						new Dictionary<string, TToonMaterial>();
		
		public TMaterialManager(ContentManager contentManager, 
						TEffectManager effectManager,
						TRenderManager renderManager)
		{
			mContentManager = contentManager;
			mEffectManager = effectManager;
			mRenderManager = renderManager;
		}

		/// <summary>
		/// Every material made here shares the single PhongShade effect object from the effect
		/// manager rather than a copy.
		/// </summary>
		public TMaterial GetMaterial(string meshFileID)
		{
			if (!mMaterialMap.ContainsKey(meshFileID))
			{
				TMaterial material = new TMaterial(meshFileID, mContentManager, mRenderManager,
								   mEffectManager.GetEffect("Effect//PhongShade"));
				mMaterialMap.Add(meshFileID, material);
			}

			return mMaterialMap[meshFileID];
		}

		/// <summary>
		/// The effect is cloned so this material's parameters are its own. Both overloads share one
		/// map, so the first call for a key fixes its effect: a later call with another
		/// effectFileID returns the existing material unchanged.
		/// </summary>
		public TMaterial GetMaterial(string meshFileID, string effectFileID)
		{
			if (!mMaterialMap.ContainsKey(meshFileID))
			{
				TMaterial material = new TMaterial(meshFileID, mContentManager, mRenderManager,
								   mEffectManager.GetEffect(effectFileID).Clone(mRenderManager.GraphicsDevice));
				mMaterialMap.Add(meshFileID, material);
			}

			return mMaterialMap[meshFileID];
		}

		public TToonMaterial GetToonMaterial(string meshFileID)
		{
			if (!mToonMaterialMap.ContainsKey(meshFileID))
			{
				TToonMaterial toonMaterial = new TToonMaterial(meshFileID, mContentManager, mRenderManager,
								   mEffectManager.GetEffect("Effect//ToonShade"));
				mToonMaterialMap.Add(meshFileID, toonMaterial);
			}

			return mToonMaterialMap[meshFileID];
		}

		/// <summary>
		/// Opaque materials are drawn first with depth writes on, then translucent ones with alpha
		/// blending and no depth writes on top of them; toon before Phong in each group.
		/// Translucent materials are not sorted by depth.
		/// </summary>
		public void DrawAllMaterials()
		{
			// Opaque state: no blending, with depth test and depth writes on.
			mRenderManager.GraphicsDevice.RenderState.AlphaBlendEnable = false;
			mRenderManager.GraphicsDevice.RenderState.AlphaTestEnable = false;
			mRenderManager.GraphicsDevice.RenderState.DepthBufferEnable = true;
			mRenderManager.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
			mRenderManager.GraphicsDevice.RenderState.StencilEnable = true;

			foreach (TToonMaterial material in mToonMaterialMap.Values)
			{
				if (!material.IsAlpha)
				{
					material.DrawAllInstances();
				}
			}

			foreach (TMaterial material in mMaterialMap.Values)
			{
				if (!material.IsAlpha)
				{
					material.DrawAllInstances();
				}
			}

			// Standard alpha blending: result = source * sourceAlpha + destination * (1 -
			// sourceAlpha). For example, alpha 0.25 over black gives a quarter of the source
			// color.
			mRenderManager.GraphicsDevice.RenderState.AlphaBlendEnable = true;
			mRenderManager.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            mRenderManager.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
			// Translucent materials are not sorted, so they test depth but do not write it.
			mRenderManager.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;

			foreach (TToonMaterial material in mToonMaterialMap.Values)
			{
				if (material.IsAlpha)
				{
					material.DrawAllInstances();
				}
			}

			foreach (TMaterial material in mMaterialMap.Values)
			{
				if (material.IsAlpha)
				{
					material.DrawAllInstances();
				}
			}

			// Turns blending off, turns depth writes back on and sets counterclockwise culling for
			// whatever draws after this.
			mRenderManager.GraphicsDevice.RenderState.AlphaBlendEnable = false;
			mRenderManager.GraphicsDevice.RenderState.AlphaTestEnable = false;
			mRenderManager.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
			mRenderManager.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
		}

		/// <summary>
		/// Entities still holding these materials in their own lists keep the objects, but those
		/// materials are no longer drawn here or returned for their keys.
		/// </summary>
		public void ClearAllMaterial()
		{
			mMaterialMap.Clear();
			mToonMaterialMap.Clear();
		}

		public void ClearWorldMatrices()
		{
			foreach (TMaterial material in mMaterialMap.Values)
			{
				material.ClearInstances();
			}

			foreach (TToonMaterial material in mToonMaterialMap.Values)
			{
				material.ClearInstances();
			}
		}

		/// <summary>
		/// Returns the live dictionary, so any change a caller makes alters what DrawAllMaterials
		/// draws.
		/// </summary>
		public Dictionary<string, TMaterial> MaterialMap
		{
			get { return mMaterialMap; }
		}

		public Dictionary<string, TToonMaterial> ToonMaterialMap
		{
			get { return mToonMaterialMap; }
		}

		public TEffectManager EffectManager
		{
			get
			{
				return mEffectManager;
			}
		}

		public ContentManager ContentManager
		{
			get
			{
				return mContentManager;
			}
		}

		public TRenderManager RenderManager
		{
			get
			{
				return mRenderManager;
			}
		}
	}
}
