using System.Collections.Generic;

namespace Burst.Scene
{
    /// <summary>
    /// Owns the scene graph's root node and the active camera, and builds the camera's list of
    /// entities to draw once per frame.
    /// </summary>
    public class TSceneManager
    {
        private TSceneNode mRootNode = new TSceneNode("Root");
        private TCamera mActiveCamera;

        /// <summary>
        /// The new node is attached to the root, so it is drawn without further calls.
        /// </summary>
        public TSceneNode CreateSceneNode(string name)
        {
            TSceneNode node = new TSceneNode(name);
            mRootNode.AddChild(node);

            return node;
        }

        /// <summary>
        /// Brings every node's derived transform up to date, then refills the active camera's
        /// render list with the entities of the visible nodes.
        /// </summary>
        public void Update()
        {
            // The root itself is never marked dirty, so the children have to be asked for.
            mRootNode.Update(false, true);

            if (mActiveCamera != null)
            {
                List<TEntity> entitiesToRender = mActiveCamera.EntitiesToRender;
                entitiesToRender.Clear();

                AddVisibleEntities(mRootNode, entitiesToRender);
            }
        }

        private void AddVisibleEntities(TNode node, List<TEntity> entitiesToRender)
        {
            TSceneNode sceneNode = node as TSceneNode;

            if (sceneNode != null)
            {
                // A hidden node hides its whole subtree.
                if (false == sceneNode.Visible)
                {
                    return;
                }

                entitiesToRender.AddRange(sceneNode.Entities);
            }

            List<TNode> children = node.Children;

            for (int i = 0; i < children.Count; ++i)
            {
                AddVisibleEntities(children[i], entitiesToRender);
            }
        }

        /// <summary>
        /// Removes every node from the root; the active camera is kept.
        /// </summary>
        public void Clear()
        {
            List<TNode> children = mRootNode.Children;

            for (int i = children.Count - 1; i >= 0; --i)
            {
                mRootNode.RemoveChild(children[i]);
            }
        }

        public TCamera ActiveCamera { get { return mActiveCamera; } set { mActiveCamera = value; } }

        public TSceneNode RootNode { get { return mRootNode; } }
    }
}
