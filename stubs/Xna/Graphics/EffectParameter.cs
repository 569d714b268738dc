// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.EffectParameter.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One effect parameter; the stand-in keeps the last value set.
	/// </summary>
	public sealed class EffectParameter
	{
		private string mName;
		private object mValue;

		internal EffectParameter(string name)
		{
			mName = name;
		}

		internal EffectParameter(EffectParameter source)
		{
			mName = source.mName;
			mValue = source.mValue;
		}

		public string Name
		{
			get { return mName; }
		}

		public void SetValue(bool value)
		{
			mValue = value;
		}

		public void SetValue(int value)
		{
			mValue = value;
		}

		public void SetValue(float value)
		{
			mValue = value;
		}

		public void SetValue(float[] value)
		{
			mValue = value.Clone();
		}

		public void SetValue(Vector2 value)
		{
			mValue = value;
		}

		public void SetValue(Vector2[] value)
		{
			mValue = value.Clone();
		}

		public void SetValue(Vector3 value)
		{
			mValue = value;
		}

		public void SetValue(Vector3[] value)
		{
			mValue = value.Clone();
		}

		public void SetValue(Vector4 value)
		{
			mValue = value;
		}

		public void SetValue(Vector4[] value)
		{
			mValue = value.Clone();
		}

		public void SetValue(Matrix value)
		{
			mValue = value;
		}

		public void SetValue(Matrix[] value)
		{
			mValue = value.Clone();
		}

		public void SetValue(Texture value)
		{
			mValue = value;
		}

		/// <summary>
		/// Gives 0 when the stored value is not a float, where XNA throws InvalidCastException for
		/// a parameter of another type.
		/// </summary>
		public float GetValueSingle()
		{
			return mValue is float ? (float)mValue : 0f;
		}

		public Texture2D GetValueTexture2D()
		{
			return mValue as Texture2D;
		}
	}
}
