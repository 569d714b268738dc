using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Resource
{
    /// <summary>
    /// Loads models by file ID; the content manager keeps them, so every entity of the same file shares one model.
    /// </summary>
    public class TMeshManager
    {
        private ContentManager mContentManager;

        public TMeshManager(ContentManager contentManager)
        {
            mContentManager = contentManager;
        }

        public Model GetModel(string fileID)
        {
            return mContentManager.Load<Model>(fileID);
        }
    }
}
