/*
 * Abstract base that gives each world subclass the game and its scene manager, plus a helper that
 * builds mesh scene nodes; subclasses supply the per-frame Update and DrawAllBoxBodies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Burst.Scene;
using Burst.Graphics;

namespace Burst.Game
{
    public abstract class TWorldManager
    {
        protected TBaseGame mBaseGame;
        protected TSceneManager mSceneManager;
        protected uint mCurrentObjectID;

        /// <summary>
        /// Builds a node holding one mesh entity whose model comes from the game's mesh manager
        /// under fileID; the node is returned unattached, so the caller must add it to the scene.
        /// </summary>
        public TSceneNode CreateSceneNodeByMesh(string name, string fileID)
        {
            TMeshEntity entity = new TMeshEntity(mBaseGame.MeshManager.GetModel(fileID));
            TSceneNode sceneNode = new TSceneNode(name);
            sceneNode.AddEntity(entity);

            return sceneNode;
        }

        public TBaseGame BaseGame
        {
            get { return mBaseGame; }
        }

        public TSceneManager SceneManager
        {
            get { return mSceneManager; }
        }

        public abstract void DrawAllBoxBodies();

        protected TWorldManager(TBaseGame baseGame)
        {
            mBaseGame = baseGame;
            // The scene manager is read from the game here, so the game must already have one when
            // a world manager is built.
            mSceneManager = baseGame.SceneManager;

            mCurrentObjectID = 0;
        }

        public abstract void Update(float dt);
    }
}
