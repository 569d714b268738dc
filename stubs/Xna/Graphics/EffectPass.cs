// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.EffectPass and EffectPassCollection.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One pass of a technique.
	/// </summary>
	public sealed class EffectPass
	{
		private string mName;

		internal EffectPass(string name)
		{
			mName = name;
		}

		public string Name
		{
			get { return mName; }
		}

		public void Begin()
		{
		}

		public void End()
		{
		}
	}

	/// <summary>
	/// The passes of a technique.
	/// </summary>
	public sealed class EffectPassCollection : IEnumerable<EffectPass>
	{
		private List<EffectPass> mPasses;

		internal EffectPassCollection(List<EffectPass> passes)
		{
			mPasses = passes;
		}

		public int Count
		{
			get { return mPasses.Count; }
		}

		public EffectPass this[int index]
		{
			get { return mPasses[index]; }
		}

		public IEnumerator<EffectPass> GetEnumerator()
		{
			return mPasses.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mPasses.GetEnumerator();
		}
	}
}
