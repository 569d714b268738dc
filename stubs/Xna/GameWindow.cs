// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameWindow.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The game's window; the stand-in only keeps its title.
	/// </summary>
	public class GameWindow
	{
		private string mTitle = "";

		public string Title
		{
			get { return mTitle; }
			set { mTitle = value; }
		}
	}
}
