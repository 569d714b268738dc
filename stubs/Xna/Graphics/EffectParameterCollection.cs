// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.EffectParameterCollection.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// An effect's parameters; a missing name gives null, as XNA.
	/// </summary>
	public sealed class EffectParameterCollection : IEnumerable<EffectParameter>
	{
		private List<EffectParameter> mParameters;

		internal EffectParameterCollection(List<EffectParameter> parameters)
		{
			mParameters = parameters;
		}

		public int Count
		{
			get { return mParameters.Count; }
		}

		public EffectParameter this[int index]
		{
			get { return mParameters[index]; }
		}

		public EffectParameter this[string name]
		{
			get
			{
				foreach (EffectParameter parameter in mParameters)
				{
					if (parameter.Name == name)
					{
						return parameter;
					}
				}
				return null;
			}
		}

		public IEnumerator<EffectParameter> GetEnumerator()
		{
			return mParameters.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mParameters.GetEnumerator();
		}
	}
}
