// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.ModelMeshCollection, ModelMeshPartCollection
// and ModelEffectCollection.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The meshes of a model.
	/// </summary>
	public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
	{
		internal ModelMeshCollection(IList<ModelMesh> list) : base(list)
		{
		}
	}

	/// <summary>
	/// The parts of a mesh.
	/// </summary>
	public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
	{
		internal ModelMeshPartCollection(IList<ModelMeshPart> list) : base(list)
		{
		}
	}

	/// <summary>
	/// The effects of a mesh's parts.
	/// </summary>
	public sealed class ModelEffectCollection : ReadOnlyCollection<Effect>
	{
		internal ModelEffectCollection(IList<Effect> list) : base(list)
		{
		}
	}
}
