// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.ModelMesh.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One mesh of a model: its parts, their effects, the shared vertex and index buffers and its bounding sphere.
	/// </summary>
	public sealed class ModelMesh
	{
		private string mName;
		private BoundingSphere mBoundingSphere;
		private VertexBuffer mVertexBuffer;
		private IndexBuffer mIndexBuffer;
		private List<Effect> mEffectList = new List<Effect>();
		private ModelEffectCollection mEffects;
		private ModelMeshPartCollection mMeshParts;

		internal ModelMesh(string name, BoundingSphere boundingSphere, VertexBuffer vertexBuffer, IndexBuffer indexBuffer,
			IList<ModelMeshPart> meshParts)
		{
			mName = name;
			mBoundingSphere = boundingSphere;
			mVertexBuffer = vertexBuffer;
			mIndexBuffer = indexBuffer;
			mEffects = new ModelEffectCollection(mEffectList);
			mMeshParts = new ModelMeshPartCollection(meshParts);
			foreach (ModelMeshPart part in meshParts)
			{
				part.Mesh = this;
			}
			UpdateEffects();
		}

		public string Name
		{
			get { return mName; }
		}

		public BoundingSphere BoundingSphere
		{
			get { return mBoundingSphere; }
		}

		public VertexBuffer VertexBuffer
		{
			get { return mVertexBuffer; }
		}

		public IndexBuffer IndexBuffer
		{
			get { return mIndexBuffer; }
		}

		public ModelEffectCollection Effects
		{
			get { return mEffects; }
		}

		public ModelMeshPartCollection MeshParts
		{
			get { return mMeshParts; }
		}

		/// <summary>
		/// Draws every part with its effect (no pixel work in the stand-in).
		/// </summary>
		public void Draw()
		{
		}

		/// <summary>
		/// Rebuilds the effect list after a part's effect changed: each part's effect once, in part order.
		/// </summary>
		internal void UpdateEffects()
		{
			mEffectList.Clear();
			foreach (ModelMeshPart part in mMeshParts)
			{
				if (part.Effect != null && !mEffectList.Contains(part.Effect))
				{
					mEffectList.Add(part.Effect);
				}
			}
		}
	}
}
