using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Burst.Render3D;

namespace Burst.Graphics
{
	/// <summary>
	/// Loads effects once per ID and binds the per-frame values every material shares: camera,
	/// ambient, sun and point lights.
	/// </summary>
	public class TEffectManager
	{
		/// <summary>
		/// Effect of every material, by material key. Some materials clone the effects handed out here,
		/// so the clones are registered by the material itself; a material built again under the
		/// same key replaces the old entry.
		/// </summary>
		private static Dictionary<string, Effect> sMaterialEffects = new Dictionary<string, Effect>();

		protected ContentManager mContentManager;
		protected GraphicsDevice mGraphicsDevice;

		public TEffectManager(ContentManager contentManager, GraphicsDevice graphicsDevice)
		{
			mContentManager = contentManager;
			mGraphicsDevice = graphicsDevice;
		}

		public Effect GetEffect(string effectFileID)
		{
			return mContentManager.Load<Effect>(effectFileID);
		}

		internal static void RegisterMaterialEffect(string materialKey, Effect effect)
		{
			sMaterialEffects[materialKey] = effect;
		}

		/// <summary>
		/// Sets the shared values on every material's effect. The point-light parameters are
		/// skipped on effects that do not declare them.
		/// </summary>
		public void BindSharedParameters(ref Matrix view, ref Matrix projection, Vector3 cameraPosition,
			Color ambientColor, Vector3 sunDirection, Color sunColor, TPointLight[] pointLights)
		{
			Vector3[] lightPositions = new Vector3[pointLights.Length];
			Vector4[] lightColors = new Vector4[pointLights.Length];

			for (int i = 0; i < pointLights.Length; ++i)
			{
				lightPositions[i] = pointLights[i].Position;
				lightColors[i] = pointLights[i].Color.ToVector4();
			}

			foreach (Effect effect in sMaterialEffects.Values)
			{
				EffectParameterCollection parameters = effect.Parameters;

				parameters["View"].SetValue(view);
				parameters["Projection"].SetValue(projection);
				parameters["CameraPosition"].SetValue(cameraPosition);
				parameters["AmbientColor"].SetValue(ambientColor.ToVector4());
				parameters["SunDirection"].SetValue(sunDirection);
				parameters["SunColor"].SetValue(sunColor.ToVector4());

				if (parameters["PointLightCount"] != null)
				{
					parameters["PointLightCount"].SetValue(pointLights.Length);
					parameters["PointLightPositions"].SetValue(lightPositions);
					parameters["PointLightColors"].SetValue(lightColors);
				}
			}
		}

		public TRenderManager RenderManager
		{
			set
			{
				// Nothing here uses the render manager; TRenderManager still hands itself over.
			}
		}
	}
}
