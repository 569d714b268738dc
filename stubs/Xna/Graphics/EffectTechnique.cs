// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.EffectTechnique.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A technique of an effect; the stand-in's effects have one technique with one pass.
	/// </summary>
	public sealed class EffectTechnique
	{
		private string mName;
		private EffectPassCollection mPasses;

		internal EffectTechnique(string name)
		{
			mName = name;
			List<EffectPass> passes = new List<EffectPass>();
			passes.Add(new EffectPass("P0"));
			mPasses = new EffectPassCollection(passes);
		}

		public string Name
		{
			get { return mName; }
		}

		public EffectPassCollection Passes
		{
			get { return mPasses; }
		}
	}
}
