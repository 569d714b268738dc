// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.BasicEffect.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The built-in lighting/texturing effect; the stand-in keeps its settings.
	/// </summary>
	public class BasicEffect : Effect
	{
		private Matrix mWorld = Matrix.Identity;
		private Matrix mView = Matrix.Identity;
		private Matrix mProjection = Matrix.Identity;
		private Vector3 mDiffuseColor = Vector3.One;
		private Vector3 mSpecularColor = Vector3.One;
		private Vector3 mEmissiveColor = Vector3.Zero;
		private float mAlpha = 1f;
		private Texture2D mTexture;
		private bool mTextureEnabled;
		private bool mVertexColorEnabled;
		private bool mLightingEnabled;

		/// <summary>
		/// Unlike XNA, whose BasicEffect exposes World, View, DiffuseColor and its other settings
		/// as named entries of Parameters, this stub passes no names: Parameters stays empty, the
		/// properties only keep fields, and the device and pool are unused.
		/// </summary>
		public BasicEffect(GraphicsDevice device, EffectPool effectPool) : base(new string[0])
		{
		}

		protected BasicEffect(GraphicsDevice device, BasicEffect clone) : base(device, clone)
		{
			mWorld = clone.mWorld;
			mView = clone.mView;
			mProjection = clone.mProjection;
			mDiffuseColor = clone.mDiffuseColor;
			mSpecularColor = clone.mSpecularColor;
			mEmissiveColor = clone.mEmissiveColor;
			mAlpha = clone.mAlpha;
			mTexture = clone.mTexture;
			mTextureEnabled = clone.mTextureEnabled;
			mVertexColorEnabled = clone.mVertexColorEnabled;
			mLightingEnabled = clone.mLightingEnabled;
		}

		public override Effect Clone(GraphicsDevice device)
		{
			return new BasicEffect(device, this);
		}

		public Matrix World
		{
			get { return mWorld; }
			set { mWorld = value; }
		}

		public Matrix View
		{
			get { return mView; }
			set { mView = value; }
		}

		public Matrix Projection
		{
			get { return mProjection; }
			set { mProjection = value; }
		}

		public Vector3 DiffuseColor
		{
			get { return mDiffuseColor; }
			set { mDiffuseColor = value; }
		}

		public Vector3 SpecularColor
		{
			get { return mSpecularColor; }
			set { mSpecularColor = value; }
		}

		public Vector3 EmissiveColor
		{
			get { return mEmissiveColor; }
			set { mEmissiveColor = value; }
		}

		public float Alpha
		{
			get { return mAlpha; }
			set { mAlpha = value; }
		}

		public Texture2D Texture
		{
			get { return mTexture; }
			set { mTexture = value; }
		}

		public bool TextureEnabled
		{
			get { return mTextureEnabled; }
			set { mTextureEnabled = value; }
		}

		public bool VertexColorEnabled
		{
			get { return mVertexColorEnabled; }
			set { mVertexColorEnabled = value; }
		}

		/// <summary>
		/// Turns lighting on (the stand-in has no lights to set up).
		/// </summary>
		public void EnableDefaultLighting()
		{
			mLightingEnabled = true;
		}
	}
}
