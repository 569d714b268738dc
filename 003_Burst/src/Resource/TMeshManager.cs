using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Resource
{
    /// <summary>
    /// Loads models by file ID and keeps them, so every entity of the same file shares one model.
    /// </summary>
    public class TMeshManager
    {
        private ContentManager mContentManager;
        private Dictionary<string, Model> mModels = new Dictionary<string, Model>();

        public TMeshManager(ContentManager contentManager)
        {
            mContentManager = contentManager;
        }

        public Model GetModel(string fileID)
        {
            if (!mModels.ContainsKey(fileID))
            {
                mModels.Add(fileID, mContentManager.Load<Model>(fileID));
            }

            return mModels[fileID];
        }
    }
}
