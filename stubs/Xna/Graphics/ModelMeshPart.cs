// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.ModelMeshPart.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One part of a mesh: its range of the mesh's buffers and its effect.
	/// </summary>
	public sealed class ModelMeshPart
	{
		private int mStreamOffset;
		private int mVertexStride;
		private VertexDeclaration mVertexDeclaration;
		private int mBaseVertex;
		private int mNumVertices;
		private int mStartIndex;
		private int mPrimitiveCount;
		private Effect mEffect;
		private ModelMesh mMesh;

		internal ModelMeshPart(int streamOffset, int vertexStride, VertexDeclaration vertexDeclaration, int baseVertex,
			int numVertices, int startIndex, int primitiveCount, Effect effect)
		{
			mStreamOffset = streamOffset;
			mVertexStride = vertexStride;
			mVertexDeclaration = vertexDeclaration;
			mBaseVertex = baseVertex;
			mNumVertices = numVertices;
			mStartIndex = startIndex;
			mPrimitiveCount = primitiveCount;
			mEffect = effect;
		}

		internal ModelMesh Mesh
		{
			set { mMesh = value; }
		}

		public int StreamOffset
		{
			get { return mStreamOffset; }
		}

		public int VertexStride
		{
			get { return mVertexStride; }
		}

		public VertexDeclaration VertexDeclaration
		{
			get { return mVertexDeclaration; }
		}

		public int BaseVertex
		{
			get { return mBaseVertex; }
		}

		public int NumVertices
		{
			get { return mNumVertices; }
		}

		public int StartIndex
		{
			get { return mStartIndex; }
		}

		public int PrimitiveCount
		{
			get { return mPrimitiveCount; }
		}

		public Effect Effect
		{
			get { return mEffect; }
			set
			{
				mEffect = value;
				if (mMesh != null)
				{
					mMesh.UpdateEffects();
				}
			}
		}
	}
}
