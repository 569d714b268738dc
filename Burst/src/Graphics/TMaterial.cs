using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	/// <summary>
	/// An effect with its surface values (diffuse texture and colours) and the one mesh part it
	/// draws. Entities queue world matrices with AddInstance; DrawAllInstances draws the part once
	/// per queued matrix.
	/// </summary>
	public class TMaterial
	{
		protected TRenderManager mRenderManager;
		protected Effect mEffect;

		protected bool mIsAlpha = false;
		protected Texture2D mDiffuseTexture;
		protected Color mDiffuseColor = Color.White;
		protected Color mSpecularColor = Color.White;

		protected ModelMesh mMesh;
		protected int mPartIndex;
		protected List<Matrix> mInstances = new List<Matrix>();

		/// <summary>
		/// The effect may be shared with other materials (the default Phong effect is not cloned),
		/// so the surface values are bound again right before every draw.
		/// </summary>
		public TMaterial(string key, ContentManager contentManager, TRenderManager renderManager, Effect effect)
		{
			mRenderManager = renderManager;
			mEffect = effect;

			// The effect manager binds camera and lights to every registered effect.
			TEffectManager.RegisterMaterialEffect(key, effect);
		}

		/// <summary>
		/// Copies the surface values into the effect.
		/// </summary>
		public void BindAllParameters()
		{
			mEffect.Parameters["DiffuseTexture"].SetValue(mDiffuseTexture);
			mEffect.Parameters["DiffuseColor"].SetValue(mDiffuseColor.ToVector4());
			mEffect.Parameters["SpecularColor"].SetValue(mSpecularColor.ToVector4());
		}

		/// <summary>
		/// Sets a texture parameter of this material's effect directly, e.g. "aoTexture".
		/// </summary>
		public void SetTexture(Texture2D texture, string paramName)
		{
			mEffect.Parameters[paramName].SetValue(texture);
		}

		public void SetInstanceModel(ModelMesh mesh, int partIndex)
		{
			mMesh = mesh;
			mPartIndex = partIndex;
		}

		/// <summary>
		/// Takes over the mesh and part another material draws.
		/// </summary>
		public void SetInstanceModelByMaterial(TMaterial material)
		{
			mMesh = material.mMesh;
			mPartIndex = material.mPartIndex;
		}

		public void AddInstance(ref Matrix world)
		{
			mInstances.Add(world);
		}

		public void ClearInstances()
		{
			mInstances.Clear();
		}

		/// <summary>
		/// Draws the mesh part once per queued world matrix, through every pass of the effect. The
		/// queue is left as it is; the material manager clears it after drawing.
		/// </summary>
		public void DrawAllInstances()
		{
			if (mInstances.Count == 0)
			{
				return;
			}

			GraphicsDevice device = mRenderManager.GraphicsDevice;
			ModelMeshPart part = mMesh.MeshParts[mPartIndex];

			device.Vertices[0].SetSource(mMesh.VertexBuffer, part.StreamOffset, part.VertexStride);
			device.VertexDeclaration = part.VertexDeclaration;
			device.Indices = mMesh.IndexBuffer;

			BindAllParameters();

			EffectParameter worldParameter = mEffect.Parameters["World"];

			mEffect.Begin();

			foreach (EffectPass pass in mEffect.CurrentTechnique.Passes)
			{
				pass.Begin();

				for (int i = 0; i < mInstances.Count; ++i)
				{
					worldParameter.SetValue(mInstances[i]);
					// Changes made inside a pass reach the shader only after CommitChanges.
					mEffect.CommitChanges();

					device.DrawIndexedPrimitives(PrimitiveType.TriangleList,
												part.BaseVertex, 0,
												part.NumVertices, part.StartIndex,
												part.PrimitiveCount);
				}

				pass.End();
			}

			mEffect.End();
		}

		public Effect EffectInstance
		{
			get { return mEffect; }
		}

		public bool IsAlpha
		{
			get { return mIsAlpha; }
			set { mIsAlpha = value; }
		}

		public Texture2D DiffuseTexture
		{
			get { return mDiffuseTexture; }
			set { mDiffuseTexture = value; }
		}

		public Color DiffuseColor
		{
			get { return mDiffuseColor; }
			set { mDiffuseColor = value; }
		}

		public Color SpecularColor
		{
			get { return mSpecularColor; }
			set { mSpecularColor = value; }
		}
	}
}
