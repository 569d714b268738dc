// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameServiceContainer.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The game's service provider.
	/// </summary>
	public class GameServiceContainer : IServiceProvider
	{
		private Dictionary<Type, object> mServices = new Dictionary<Type, object>();

		public void AddService(Type type, object provider)
		{
			mServices.Add(type, provider);
		}

		public object GetService(Type serviceType)
		{
			object service;
			mServices.TryGetValue(serviceType, out service);
			return service;
		}
	}
}
