// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Content.ContentLoadException.
using System;

namespace Microsoft.Xna.Framework.Content
{
	/// <summary>
	/// Thrown when an asset cannot be loaded.
	/// </summary>
	public class ContentLoadException : Exception
	{
		public ContentLoadException()
		{
		}

		public ContentLoadException(string message) : base(message)
		{
		}

		public ContentLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
