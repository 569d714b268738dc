// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.Effect.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// An effect: its parameters and one technique with one pass. No shader runs.
	/// </summary>
	public class Effect : GraphicsResource
	{
		private List<EffectParameter> mParameterList;
		private EffectParameterCollection mParameters;
		private EffectTechnique mCurrentTechnique = new EffectTechnique("T0");

		internal Effect(IEnumerable<string> parameterNames)
		{
			mParameterList = new List<EffectParameter>();
			foreach (string name in parameterNames)
			{
				mParameterList.Add(new EffectParameter(name));
			}
			mParameters = new EffectParameterCollection(mParameterList);
		}

		/// <summary>
		/// A copy of cloneSource with its own parameters holding the same values.
		/// </summary>
		protected Effect(GraphicsDevice graphicsDevice, Effect cloneSource)
		{
			mParameterList = new List<EffectParameter>();
			foreach (EffectParameter parameter in cloneSource.mParameterList)
			{
				mParameterList.Add(new EffectParameter(parameter));
			}
			mParameters = new EffectParameterCollection(mParameterList);
		}

		public EffectParameterCollection Parameters
		{
			get { return mParameters; }
		}

		public EffectTechnique CurrentTechnique
		{
			get { return mCurrentTechnique; }
		}

		public virtual Effect Clone(GraphicsDevice device)
		{
			return new Effect(device, this);
		}

		public void Begin()
		{
		}

		public void End()
		{
		}

		public void CommitChanges()
		{
		}
	}
}
