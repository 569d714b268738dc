/*
 * Exercises engine pieces: scene node transforms and bounds, the object pool, positioned audio
 * cues, drawing with HDR switched, GUI layout focus and presses, and switching game states. Some
 * tests build the objects directly. Others run the game through GameRun.Play with a frame script
 * and act from its per-frame callback. Those tests gather values into captured locals and assert
 * on them after the run returns.
 */
using System.Collections.Generic;
using Burst.Audio;
using Burst.Game;
using Burst.Graphics;
using Burst.GUI;
using Burst.Scene;
using Burst.System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Bowling.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// A screen holding one layout: a column A, B, C and a row with D.
        /// </summary>
        private class LayoutState : TGameState
        {
            /// <summary>
            /// Holds events in firing order, as "focus X" and "press X player". The layout test
            /// compares it entry for entry.
            /// </summary>
            public List<string> Events = new List<string>();

            /// <summary>
            /// Defines a 40x40 "bar" bound, then fills a vertical column with A, B, C and a
            /// horizontal row at (0, 200) with D. Column then row go into the layout, so group 0 is
            /// the column and group 1 the row. FocusButton(0, 0) then focuses A, which gives the
            /// first "focus A" the test expects.
            /// </summary>
            public override void OnEnter(TGameStateManager gameStateManager)
            {
                base.OnEnter(gameStateManager);
                GUIManager.LoadFont("Arial");
                GUIManager.AddSkin("Texture/InterfaceExport");
                GUIManager.AddButtonBound("bar", new[] { new Rectangle(0, 0, 40, 40) });
                TGUILayout layout = new TGUILayout(GUIManager);
                TButtonGroup column = new TButtonGroup(GUIManager);
                column.ButtonSize = new Point(200, 40);
                TButtonGroup row = new TButtonGroup(GUIManager);
                row.ButtonDirection = TButtonDirection.Horizontal;
                row.LeftTop = new Point(0, 200);
                row.ButtonSize = new Point(200, 40);
                Watch(column.CreateButtonVertical("bar", "A"));
                Watch(column.CreateButtonVertical("bar", "B"));
                Watch(column.CreateButtonVertical("bar", "C"));
                Watch(row.CreateButtonHorizontal("bar", "D"));
                layout.AddButtonGroup(column);
                layout.AddButtonGroup(row);
                GUIManager.GUILayout = layout;
                layout.FocusButton(0, 0);
            }

            private void Watch(TButton button)
            {
                // Red focus colour lets the screen text show which button is focused. The layout
                // test expects D drawn as #FF0000 and C as #FFFFFF at the end.
                button.FocusedTextColor = Color.Red;
                button.FocusEvent += b => Events.Add("focus " + b.ButtonText);
                button.PressEvent += (b, player) => Events.Add("press " + b.ButtonText + " " + player);
            }

            /// <summary>
            /// Only forwards to the GUI manager, so key input reaches the layout through
            /// GUIManager.Update.
            /// </summary>
            public override void Update(float dt)
            {
                GUIManager.Update(dt);
            }

            public override void DrawInterface(float dt)
            {
                GUIManager.Draw(dt);
            }
        }

        [Fact]
        public void NodesFollowAMovedParentAndScaleGrowsOnlyTheSphere()
        {
            ContentManager content = new ContentManager(null);
            content.RootDirectory = "Content";
            TMeshEntity pin = new TMeshEntity(content.Load<Model>("Model/BowlingPin"));
            BoundingBox pinBox = new BoundingBox(new Vector3(-6f, -19f, -6f), new Vector3(6f, 19f, 6f));
            Assert.Equal(pinBox, pin.AABB);
            BoundingSphere sphere = pin.BoundingSphereVolume;
            // Every corner of the pin's box must lie inside the bounding sphere. The 0.001 allows
            // for float round-off.
            foreach (Vector3 corner in pinBox.GetCorners())
            {
                Assert.True(Vector3.Distance(sphere.Center, corner) <= sphere.Radius + 0.001f);
            }

            TSceneManager scene = new TSceneManager();
            TCamera camera = new TCamera();
            scene.ActiveCamera = camera;
            TSceneNode parent = scene.CreateSceneNode("parent");
            TSceneNode child = new TSceneNode("child");
            child.AddEntity(pin);
            parent.AddChild(child);
            // The child is placed before its parent. After Update, the child's world translation
            // is parent (10,0,0) plus child (0,5,0) = (10,5,0).
            child.Position = new Vector3(0f, 5f, 0f);
            parent.Position = new Vector3(10f, 0f, 0f);
            scene.Update();
            Assert.Equal(new Vector3(10f, 5f, 0f), child.WorldTransform.Translation);
            Assert.Equal(new[] { pin }, camera.EntitiesToRender);

            // With the parent at (20,0,0) and scaled by 2, the child's offset doubles: (20,0,0) +
            // 2 * (0,5,0) = (20,10,0). M22 = 2 shows the scale reaching the child's matrix.
            parent.Position = new Vector3(20f, 0f, 0f);
            parent.SetScale(2f);
            scene.Update();
            Assert.Equal(new Vector3(20f, 10f, 0f), child.WorldTransform.Translation);
            Assert.Equal(2f, child.WorldTransform.M22);

            // Hiding the parent must drop its child's pin from the camera's render list on the
            // next Update.
            parent.Visible = false;
            scene.Update();
            Assert.Empty(camera.EntitiesToRender);

            // The sphere takes the largest axis of the scale; the box stays unscaled for callers.
            child.SetScale(new Vector3(1f, 3f, 2f));
            Assert.Equal(sphere.Radius * 3f, child.BoundingSphereVolume.Radius, 3);
            Assert.Equal(pinBox, child.AABB);
        }

        [Fact]
        public void DeepNodesTakeEveryAncestorsTurnAndScaleAlsoWhenOnlyTheyMove()
        {
            TSceneManager scene = new TSceneManager();
            TSceneNode top = scene.CreateSceneNode("top");
            TSceneNode middle = new TSceneNode("middle");
            TSceneNode bottom = new TSceneNode("bottom");
            top.AddChild(middle);
            middle.AddChild(bottom);
            top.Position = new Vector3(5f, 0f, 0f);
            top.Rotation = Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(90f), 0f, 0f);
            top.SetScale(2f);
            middle.Position = new Vector3(0f, 0f, -10f);
            middle.Rotation = Matrix.CreateFromYawPitchRoll(0f, MathHelper.ToRadians(90f), 0f);
            // Runs twice. The second pass changes only bottom's Z (3 to 4), so ancestors unchanged
            // since the last Update must still be applied.
            for (int move = 0; move < 2; move++)
            {
                // The second time only the bottom node moves.
                bottom.Position = new Vector3(1f, 2f, 3f + move);
                scene.Update();
                // Row-vector order, read left to right: bottom's offset, then middle's turn and
                // place, then top's scale of 2, turn and place. Only top has a scale.
                Matrix expected = Matrix.CreateTranslation(bottom.Position)
                    * middle.Rotation * Matrix.CreateTranslation(middle.Position)
                    * Matrix.CreateScale(2f, 2f, 2f) * top.Rotation * Matrix.CreateTranslation(top.Position);
                Matrix world = bottom.WorldTransform;
                // Each vector is compared within 0.001 because of round-off from the 90-degree
                // turns. Translation, Right and Up are checked; Forward is not.
                Assert.True(Vector3.Distance(expected.Translation, world.Translation) < 0.001f, world.Translation.ToString());
                Assert.True(Vector3.Distance(expected.Right, world.Right) < 0.001f);
                Assert.True(Vector3.Distance(expected.Up, world.Up) < 0.001f);
            }
        }

        [Fact]
        public void PooledObjectsCountAsActiveAgainWhenReused()
        {
            // The camera removed from the pool must come back from the next CreateObject as the
            // same instance. The counts then show one active and none free.
            TObjectPool<TCamera> pool = new TObjectPool<TCamera>();
            TCamera camera = pool.CreateObject();
            pool.RemoveObject(camera);
            Assert.Same(camera, pool.CreateObject());
            Assert.Equal(1, pool.ActiveObjectCount);
            Assert.Equal(0, pool.FreeObjectCount);
        }

        [Fact]
        public void PositionedCueLeavesTheEmitterOfAFinishedCueAlone()
        {
            TAudioManager.Init("Content/Audio/", "BowlingX.xgs", "Wave Bank.xwb", "Sound Bank.xsb");
            AudioEmitter rolling = new AudioEmitter();
            rolling.Position = new Vector3(1f, 2f, 3f);
            TAudioManager.PlayCue3D("SE_1", rolling);
            TAudioManager.Update();
            // Update runs between the two plays. The second cue gets only a position: the first
            // cue's emitter must keep (1,2,3), while the new cue's own emitter holds (50,0,0).
            TCue3D hit = TAudioManager.PlayCue3D("SE_2j", new Vector3(50f, 0f, 0f));
            Assert.Equal(new Vector3(1f, 2f, 3f), rolling.Position);
            Assert.Equal(new Vector3(50f, 0f, 0f), hit.Emitter.Position);
        }

        [Fact]
        public void PinMaterialsDrawWithHdrOnAndOffAndRestoreTheBackBuffer()
        {
            GameRun.NewHome();
            TMeshEntity pin = null;
            TCamera camera = new TCamera();
            List<string> drawn = new List<string>();
            string screen = GameRun.Play("4\n", (state, frame) =>
            {
                TBaseGame game = state.BaseGame;
                GraphicsDevice device = game.GraphicsDevice;
                if (frame == 1)
                {
                    pin = new TMeshEntity(game.ContentManager.Load<Model>("Model/BowlingPin"));
                    pin.SetMaterial(game.MaterialManager, "Model/BowlingPin");
                    TMaterial material = Assert.Single(pin.Materials);
                    // The pin's single material must be the same instance that MaterialManager
                    // stores under "Model/BowlingPin0_0".
                    Assert.Same(material, game.MaterialManager.MaterialMap["Model/BowlingPin0_0"]);
                    TSceneNode node = game.SceneManager.CreateSceneNode("pin");
                    node.AddEntity(pin);
                    node.Position = new Vector3(0f, 0f, -100f);
                    game.SetActiveCamera(camera);
                }
                else if (frame > 2)
                {
                    // What the last frame's draw left on the device, and what it drew.
                    drawn.Add(device.Viewport.Width + "x" + device.Viewport.Height + " "
                        + (device.DepthStencilBuffer == game.RenderManager.OriginalDepthStencilBuffer) + " "
                        + (camera.EntitiesToRender.Contains(pin)));
                }
                // HDR is on only when the callback runs for frame 2 and off for every other frame.
                // The run therefore covers drawing both with and without it.
                game.RenderManager.IsHDREnabled = frame == 2;
            });

            // One entry for each of frames 3 and 4. Each says the viewport is 1280x720, the
            // depth-stencil buffer is the original one again, and the pin is in the camera's
            // render list.
            Assert.Equal(new[] { "1280x720 True True", "1280x720 True True" }, drawn);
            Assert.Contains("Single Play #", screen);
        }

        [Fact]
        public void LayoutFocusWrapsMovesAcrossGroupsAndKeyboardPressIsPlayerOne()
        {
            GameRun.NewHome();
            LayoutState layoutState = new LayoutState();
            // After 3 idle frames the keys are Down, Up, Up, Right and Enter, each followed by an
            // empty line. From A, Down gives B and Up gives A. The second Up wraps to C, Right
            // crosses to the row's D, and Enter presses D for player One.
            string screen = GameRun.Play("3\nDown\n\nUp\n\nUp\n\nRight\n\nEnter\n\n", (state, frame) =>
            {
                if (frame == 1)
                {
                    // The layout state is switched in at frame 1, before any key line of the
                    // script.
                    state.GameStateManager.SetActiveGameState(layoutState);
                }
            });

            Assert.Equal(new[] { "focus A", "focus B", "focus A", "focus C", "focus D", "press D One" }, layoutState.Events);
            // Removing "\r" lets the check pass with either line-ending style.
            Assert.EndsWith("C #FFFFFF\nD #FF0000\n", screen.Replace("\r", ""));
        }

        [Fact]
        public void StateSwitchFadesOutThenInAndStartsFromAnEmptyScene()
        {
            GameRun.NewHome();
            TGameState title = null;
            TGameState next = new TGameState();
            int exiting = 0;
            int entering = 0;
            int settled = 0;
            GameRun.Play("100\n", (state, frame) =>
            {
                if (frame == 35)
                {
                    title = state;
                    // By frame 35 the title state is no longer entering.
                    Assert.False(title.IsGameEntering);
                    // This node is added just before the switch. The entering branch below
                    // requires the root to have no children, so the switch must clear it.
                    state.BaseGame.SceneManager.CreateSceneNode("left over");
                    state.GameStateManager.SetActiveGameState(next);
                }
                // Frames up to and including 35 are not counted.
                if (frame <= 35)
                {
                    return;
                }
                if (state == title)
                {
                    Assert.True(title.IsGameExiting);
                    exiting++;
                }
                else if (state.IsGameEntering)
                {
                    Assert.Same(next, state);
                    // Every entering frame must come before any settled frame. This means the new
                    // state never starts entering again after it has settled.
                    Assert.Equal(0, settled);
                    Assert.Empty(state.BaseGame.SceneManager.RootNode.Children);
                    entering++;
                }
                else
                {
                    Assert.False(state.IsGameExiting);
                    settled++;
                }
            });

            // The old state reports exiting for 29 or 30 counted frames, and the new one enters
            // for 29 to 31. After both fades, at least one later frame must find the new state
            // settled.
            Assert.InRange(exiting, 29, 30);
            Assert.InRange(entering, 29, 31);
            Assert.True(settled > 0);
        }
    }
}
