// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.Model.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A model: its meshes.
	/// </summary>
	public sealed class Model
	{
		private ModelMeshCollection mMeshes;

		internal Model(IList<ModelMesh> meshes)
		{
			mMeshes = new ModelMeshCollection(meshes);
		}

		public ModelMeshCollection Meshes
		{
			get { return mMeshes; }
		}
	}
}
