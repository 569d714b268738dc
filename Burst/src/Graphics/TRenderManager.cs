/*
 * Owns the frame's render targets and draws each frame in two steps. DrawScene renders the sky
 * box, the camera's entities and then all materials into an off-screen scene target, paired with
 * its own depth buffer. PostDraw then returns to the back buffer and the device's original depth
 * buffer, and copies the scene target there, either through the HDR pass or as a textured quad.
 * The quad helpers share one vertex array, one index list, one BasicEffect and the current quad
 * color, so each call overwrites the state the previous one left. DrawScene must run before
 * PostDraw in a frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Burst.Game;
using Burst.Scene;

namespace Burst.Graphics
{
    public sealed class TRenderManager : IDisposable
    {
        /// <summary>
        /// Public statics shared by every instance; Clear and both draw methods read them at call
        /// time.
        /// </summary>
        public static Color sClearColor = new Color(40, 40, 40);
        public static Color sAmbientColor = new Color(new Vector3(0.3f));
        public static Vector3 sSunDirection = Vector3.Down;
        public static Color sSunColor = Color.White;

        private TBaseGame mBaseGame;
        private TSceneManager mSceneManager;
        private TEffectManager mEffectManager;

        private GraphicsDevice mDevice;
        private ContentManager mContentManager;

        //Render fullscreen quad
        private VertexDeclaration mQuadVertexDeclaration;
        /// <summary>
        /// Corner texture coordinates never change; only positions and colors are rewritten per
        /// draw. Vertex 0 is bottom-right (1,1), 1 bottom-left (0,1), 2 top-left (0,0) and 3
        /// top-right (1,0), so texture row 0 lands at the top.
        /// </summary>
        private VertexPositionColorTexture[] mQuadVertices;
        /// <summary>
        /// Two triangles, 0-1-2 and 2-3-0, share the diagonal from the bottom-right to the top-left
        /// corner.
        /// </summary>
        private short[] mQuadIndexBuffer;
        private BasicEffect mQuadBasicEffect;

        //HDR scene target
        private RenderTarget2D mSceneTarget;
        private bool mIsHDREnabled;
        private THDRPass mHDRPass;
        /// <summary>
        /// Written into all four vertices by the next DrawQuad; texture overloads set it to white
        /// so the texture, multiplied by the vertex color, shows unchanged.
        /// </summary>
        private Color mQuadColor = Color.Black;
        private DepthStencilBuffer mDepthStencilBuffer;
        /// <summary>
        /// The device's own depth buffer, kept so PostDraw can pair it with the back buffer again.
        /// </summary>
        private DepthStencilBuffer mOriginalDepthStencilBuffer;

        public TRenderManager(TBaseGame baseGame)
        {
            mBaseGame = baseGame;
            mDevice = baseGame.GraphicsDevice;
            mContentManager = baseGame.ContentManager;
            mSceneManager = baseGame.SceneManager;

            mEffectManager = baseGame.EffectManager;
            // The effect manager gets a link back to this manager, so the game must have created
            // its effect manager before this constructor runs.
            mEffectManager.RenderManager = this;

            mQuadVertexDeclaration = new VertexDeclaration(mDevice, VertexPositionColorTexture.VertexElements);
            mQuadVertices = new VertexPositionColorTexture[]
            {
                new VertexPositionColorTexture(Vector3.Zero, mQuadColor,new Vector2(1.0f, 1.0f)),
                new VertexPositionColorTexture(Vector3.Zero, mQuadColor,new Vector2(0.0f, 1.0f)),
                new VertexPositionColorTexture(Vector3.Zero, mQuadColor,new Vector2(0.0f, 0.0f)),
                new VertexPositionColorTexture(Vector3.Zero, mQuadColor,new Vector2(1.0f, 0.0f))
            };

            mQuadIndexBuffer = new short[] { 0, 1, 2, 2, 3, 0 };
            mQuadBasicEffect = new BasicEffect(mDevice, null);
            // Vertex color is on for every quad, so mQuadColor tints textured quads as well.
            mQuadBasicEffect.VertexColorEnabled = true;

            SurfaceFormat format = mDevice.PresentationParameters.BackBufferFormat;
            int width = mDevice.PresentationParameters.BackBufferWidth;
            int height = mDevice.PresentationParameters.BackBufferHeight;

            //create render scene target, numberlevel = 1, no mipmap
            mSceneTarget = CreateRenderTarget(mDevice, 1, format);

            // Read before any swap, so this is the buffer the device started with.
            mOriginalDepthStencilBuffer = mDevice.DepthStencilBuffer;
            //create new depth stencil buffer
            mDepthStencilBuffer = new DepthStencilBuffer(mDevice, width, height, DepthFormat.Depth24Stencil8,
                mDevice.PresentationParameters.MultiSampleType, mDevice.PresentationParameters.MultiSampleQuality);

            //create HDR render pass
            mHDRPass = new THDRPass(this, width, height);
        }

        /// <summary>
        /// The original depth buffer came from the device, so it is only dropped here, not
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            mDepthStencilBuffer.Dispose();
            mOriginalDepthStencilBuffer = null;

            mHDRPass.Dispose();
            mSceneTarget.Dispose();
            mQuadBasicEffect.Dispose();
            mQuadVertexDeclaration.Dispose();
        }

        public void Clear()
        {
            mDevice.Clear(TRenderManager.sClearColor);
        }

        /// <summary>
        /// Renders into the scene target only; nothing reaches the screen until PostDraw. The
        /// camera's matrices are refreshed first, so every draw below uses this frame's view and
        /// projection.
        /// </summary>
        public void DrawScene(float dt, TSkyBox skyBox)
        {
            mDevice.SetRenderTarget(0, null);
            mDevice.SetRenderTarget(0, mSceneTarget);

            //swap to new depth stencil
            mDevice.DepthStencilBuffer = mDepthStencilBuffer;
            // Clears the scene target and the swapped-in depth buffer.
            Clear();

            TCamera camera = mSceneManager.ActiveCamera;
            camera.UpdateMatrices();
            Matrix view = camera.View;
            Matrix projection = camera.Projection;

            // The sky box is drawn before the shared lighting parameters are bound and before any
            // entity.
            if (null != skyBox)
            {
                skyBox.Draw(ref view, ref projection);
            }

            // The camera's active point lights are copied into a new array on every call.
            mEffectManager.BindSharedParameters(ref view, ref projection, camera.Position,
                sAmbientColor, sSunDirection, sSunColor, camera.ActivePointLights.ToArray());

            List<TEntity> tobeRender = camera.EntitiesToRender;

            for (int i = 0; i < tobeRender.Count; ++i)
            {
                tobeRender[i].Draw(ref view, ref projection);
            }

            //Entity should draw all their materials after all nodes transformation are updated
            mBaseGame.MaterialManager.DrawAllMaterials();
            mBaseGame.MaterialManager.ClearWorldMatrices();
        }

        /// <summary>
        /// Draws into whatever target is currently bound, using the given matrices and camera
        /// position; the active camera supplies only its point lights. The same world matrix is
        /// passed to every entity.
        /// </summary>
        public void DrawByCustomWorldViewMatrix(ref Matrix world,ref Matrix view, ref Matrix projection, ref Vector3 cameraPosition)
        {
            TCamera camera = mSceneManager.ActiveCamera;

            if (null != mBaseGame.SkyBox)
            {
                mBaseGame.SkyBox.Draw(ref view, ref projection);
            }

            mEffectManager.BindSharedParameters(ref view, ref projection, cameraPosition,
                sAmbientColor, sSunDirection, sSunColor, camera.ActivePointLights.ToArray());

            List<TNode> rootNodes = mSceneManager.RootNode.Children;

            for (int i = 0; i < rootNodes.Count; ++i)
            {
                // Only direct children of the root that are scene nodes are drawn; deeper
                // descendants and other node types are not visited here.
                if(rootNodes[i] as TSceneNode != null)
                {
                    TSceneNode node = rootNodes[i] as TSceneNode;

                    if (true == node.Visible)
                    {
                        List<TEntity> entities = node.Entities;

                        for (int j = 0; j < entities.Count; ++j)
                        {
                            entities[j].Draw(ref world, ref view, ref projection);
                        }
                    }
                }
            }

            // As in DrawScene, materials are drawn only once every entity has been drawn, then
            // their world matrices are cleared.
            mBaseGame.MaterialManager.DrawAllMaterials();
            mBaseGame.MaterialManager.ClearWorldMatrices();
        }

        /// <summary>
        /// Must follow DrawScene, since it reads the scene target that DrawScene filled.
        /// </summary>
        public void PostDraw()
        {
            //rendering the final scene
            if (true == mIsHDREnabled)
            {
                // Unbinding target 0 returns drawing to the back buffer; the depth buffer swapped
                // in by DrawScene is replaced by the original.
                mDevice.SetRenderTarget(0, null);
                mDevice.DepthStencilBuffer = mOriginalDepthStencilBuffer;

                //HDR render from mSceneTarget to back buffer
                mHDRPass.Render(mSceneTarget.GetTexture(), null);
            }
            else
            {
                //no special effect, just some post render effect
                mDevice.SetRenderTarget(0, null);
                mDevice.DepthStencilBuffer = mOriginalDepthStencilBuffer;

                float ySpace;
                Texture2D frameBuffer = mSceneTarget.GetTexture();

                // When heights differ, the quad is stretched so each texture row maps to one
                // viewport row, aligned at the top. For example, a 720-high texture on a 600-high
                // viewport gives 1.2, then -(2.4 - 1) = -1.4, so the quad runs from -1.4 to 1 and
                // the bottom 120 rows fall below the screen. A 300-high texture gives 0.5 and a
                // quad from 0 to 1, the top half.
                if( frameBuffer.Height != mBaseGame.Viewport.Height)
                {
                    ySpace = (float)frameBuffer.Height / mBaseGame.Viewport.Height;
                    ySpace = -(ySpace * 2 - 1);

                    DrawQuad(new Vector2(-1, ySpace), Vector2.One, mSceneTarget.GetTexture());
                }
                else
                {
                    DrawFullScreenQuad(frameBuffer);
                }
            }
        }

        /// <summary>
        /// Uses the quad color and texture settings left by the last quad call.
        /// </summary>
        public void DrawFullScreenQuad()
        {
            DrawQuad(-Vector2.One, Vector2.One);
        }

        public void DrawFullScreenQuad(Color color)
        {
            mQuadColor = color;

            mQuadBasicEffect.Texture = null;
            mQuadBasicEffect.TextureEnabled = false;

            DrawQuad(-Vector2.One, Vector2.One);
        }

        /// <summary>
        /// Only the texture is cleared afterwards; TextureEnabled stays true for the next call.
        /// </summary>
        public void DrawFullScreenQuad(Texture2D texture)
        {
            mQuadColor = Color.White;

            mQuadBasicEffect.Texture = texture;
            mQuadBasicEffect.TextureEnabled = true;

            DrawQuad(-Vector2.One, Vector2.One);

            mQuadBasicEffect.Texture = null;
        }

        /// <summary>
        /// Corners are in the -1..1 range, where (-1,-1) to (1,1) covers the whole viewport. The
        /// viewport is reset to the game's each time, so any earlier viewport change is discarded.
        /// </summary>
        public void DrawQuad(Vector2 bottomLeft, Vector2 topRight)
        {
            mDevice.Viewport = mBaseGame.Viewport;
            mDevice.VertexDeclaration = mQuadVertexDeclaration;

            mQuadVertices[0].Position.X = topRight.X;
            mQuadVertices[0].Position.Y = bottomLeft.Y;
            mQuadVertices[0].Color = mQuadColor;

            mQuadVertices[1].Position.X = bottomLeft.X;
            mQuadVertices[1].Position.Y = bottomLeft.Y;
            mQuadVertices[1].Color = mQuadColor;

            mQuadVertices[2].Position.X = bottomLeft.X;
            mQuadVertices[2].Position.Y = topRight.Y;
            mQuadVertices[2].Color = mQuadColor;

            mQuadVertices[3].Position.X = topRight.X;
            mQuadVertices[3].Position.Y = topRight.Y;
            mQuadVertices[3].Color = mQuadColor;

            // Draws the two triangles inside the first pass of the BasicEffect's current
            // technique.
            mQuadBasicEffect.Begin();
            mQuadBasicEffect.CurrentTechnique.Passes[0].Begin();

            mDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList,
                                              mQuadVertices, 0, mQuadVertices.Length, mQuadIndexBuffer, 0, 2);

            mQuadBasicEffect.CurrentTechnique.Passes[0].End();
            mQuadBasicEffect.End();
        }

        public void DrawQuad(Vector2 bottomLeft, Vector2 topRight, Texture2D texture)
        {
            mQuadBasicEffect.Texture = texture;
            mQuadBasicEffect.TextureEnabled = true;
            mQuadColor = Color.White;

            DrawQuad(bottomLeft, topRight);

            mQuadBasicEffect.Texture = null;
        }

        public void DrawQuad(Vector2 bottomLeft, Vector2 topRight, Color color)
        {
            mQuadColor = color;
            mQuadBasicEffect.Texture = null;
            mQuadBasicEffect.TextureEnabled = false;

            DrawQuad(bottomLeft, topRight);
        }

        /// <summary>
        /// Same geometry as DrawQuad but no effect is begun, so the quad is shaded by whatever
        /// effect pass the caller has already begun.
        /// </summary>
        public void DrawQuadNoEffect(Vector2 bottomLeft, Vector2 topRight)
        {
            mDevice.Viewport = mBaseGame.Viewport;
            mDevice.VertexDeclaration = mQuadVertexDeclaration;

            mQuadVertices[0].Position.X = topRight.X;
            mQuadVertices[0].Position.Y = bottomLeft.Y;
            mQuadVertices[0].Color = mQuadColor;

            mQuadVertices[1].Position.X = bottomLeft.X;
            mQuadVertices[1].Position.Y = bottomLeft.Y;
            mQuadVertices[1].Color = mQuadColor;

            mQuadVertices[2].Position.X = bottomLeft.X;
            mQuadVertices[2].Position.Y = topRight.Y;
            mQuadVertices[2].Color = mQuadColor;

            mQuadVertices[3].Position.X = topRight.X;
            mQuadVertices[3].Position.Y = topRight.Y;
            mQuadVertices[3].Color = mQuadColor;

            mDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList,
                                              mQuadVertices, 0, mQuadVertices.Length, mQuadIndexBuffer, 0, 2);
        }

        public void AddPostRenderPass(TRenderPass pass)
        {
            pass.RenderManager = this;
        }

        /// <summary>
        /// The new target uses the back buffer format directly, without the format check
        /// CreateRenderTarget makes.
        /// </summary>
        public void ResizeSceneTarget(int width, int height)
        {
            SurfaceFormat format = mDevice.PresentationParameters.BackBufferFormat;

            // The new target and depth buffer keep the back buffer's multisampling, so they still
            // bind together; the size of the HDR pass stays the same.
            mSceneTarget.Dispose();
            mSceneTarget = new RenderTarget2D(mDevice, width, height, 1, format,
                mDevice.PresentationParameters.MultiSampleType, mDevice.PresentationParameters.MultiSampleQuality);
            mDepthStencilBuffer.Dispose();
            mDepthStencilBuffer = new DepthStencilBuffer(mDevice, width, height, DepthFormat.Depth24Stencil8,
                mDevice.PresentationParameters.MultiSampleType, mDevice.PresentationParameters.MultiSampleQuality);
        }

        //-----------------------properties----------------------------
        public GraphicsDevice GraphicsDevice { get { return mDevice; } }
        public ContentManager Content { get { return mContentManager; } }

        //scene rendering
        public RenderTarget2D SceneTarget { get { return mSceneTarget; } }

        public bool IsHDREnabled { get { return mIsHDREnabled; } set { mIsHDREnabled = value; } }
        public THDRPass HDRPass { get { return mHDRPass; } }

        public DepthStencilBuffer DepthStencilBuffer { get { return mDepthStencilBuffer; } }
        public DepthStencilBuffer OriginalDepthStencilBuffer { get { return mOriginalDepthStencilBuffer; } }

        /// <summary>
        /// The target is always the size of the back buffer and uses its multisampling; only the
        /// mip level count and format come from the caller.
        /// </summary>
        public static RenderTarget2D CreateRenderTarget(GraphicsDevice device, int numberLevels, SurfaceFormat surface)
        {
            // If the default adapter cannot use the requested format for a render target in the
            // current display mode, the display mode's format is used instead.
            if (!GraphicsAdapter.DefaultAdapter.CheckDeviceFormat(DeviceType.Hardware,
                GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Format, TextureUsage.None,
                QueryUsages.None, ResourceType.RenderTarget, surface))
            {
                surface = device.DisplayMode.Format;
            }
            return new RenderTarget2D(device, device.PresentationParameters.BackBufferWidth,
                device.PresentationParameters.BackBufferHeight, numberLevels, surface, device.PresentationParameters.MultiSampleType,
                device.PresentationParameters.MultiSampleQuality);
        }

    }
}
