/*
 * Runs a bowling scene: a physics world with a lane of boxes, ten pins in a triangle and a ball
 * thrown from player input, plus a mirrored reflection rendered every frame. OnEnter builds the
 * world manager, camera and reflection target, then SetupScene adds the lane, pins and bowling
 * center mesh. Update sends input to the gamepad or the keyboard handler. Both handlers change the
 * shared throw position, yaw, hook and power fields, and ThrowBall reads them when the throw
 * button is released. Draw mirrors the camera below Y=0 into the reflection target and passes that
 * image to submaterials 3 and 7, which SetupScene must have assigned.
 */
using System.Collections.Generic;
using System.Text;

using Burst.Game;
using Burst.Graphics;
using Burst.Game.Oops;
using Burst.Scene;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System;
using Oops.Xna.Framework.Physics;

namespace Bowling.Game
{
	public class TOopsPhysicsState : TGameState
	{
		/// <summary>
		/// Starts at the first preset position. Only the keyboard and gamepad handlers move it
		/// afterwards.
		/// </summary>
		protected TCamera mCamera;
		/// <summary>
		/// Created fresh in OnEnter and also handed to the base game. Every lane box, pin and ball
		/// is added through it.
		/// </summary>
		private TOopsWorldManager mWorldManager;
		/// <summary>
		/// Stays null until the first throw. ResetPins removes it and sets it back to null, so the
		/// next throw builds a new ball.
		/// </summary>
		private TOopsWorldObject mBallObject;

		private TCollisionCallback mCollisionCallback;

		private Random mRandom = new Random();

		private List<TOopsWorldObject> mPins = new List<TOopsWorldObject>();

		/// <summary>
		/// Where ThrowBall places the ball. Left and right input shift only its X, and Draw starts
		/// the red aim line here.
		/// </summary>
		private Vector3 mBallStartPosition = new Vector3(88, 15, -500);
		/// <summary>
		/// Recomputed by both input handlers every frame from mThrowYaw, so any value assigned
		/// elsewhere lasts only until the next update.
		/// </summary>
		private Vector3 mBallStartDirection = Vector3.Forward;
		/// <summary>
		/// Position of the head pin. It is set in SetupScene and reused by ResetPins to rebuild the
		/// same rack.
		/// </summary>
		private Vector3 mPinStartPosition;
		/// <summary>
		/// Only the span Y - X = 200 is used, as the launch speed at full power. X does not set a
		/// minimum speed.
		/// </summary>
		private Vector2 mPowerRange = new Vector2(150, 350);

		/// <summary>
		/// Charge from 0 to 1. It builds up while the throw button is held and returns to 0 after
		/// each throw.
		/// </summary>
		private float mPower;
		private float mThrowYaw = 0;
		/// <summary>
		/// Becomes the ball's X acceleration at launch. Input changes it with no clamp, so it can
		/// grow without limit in either sign.
		/// </summary>
		private float mHook = 0;

		/// <summary>
		/// Two preset camera positions, chosen with keys 1/2 or the triggers.
		/// </summary>
		private Vector3[] mCameraPositions;

		/// <summary>
		/// Created on each OnEnter and disposed in OnExit.
		/// </summary>
		private RenderTarget2D mReflectionTarget;
        /// <summary>
        /// The bowling center mesh. Draw writes the reflection parameters into its materials 3 and
        /// 7.
        /// </summary>
        private TMeshEntity mMeshEntity;

		public override void OnEnter(TGameStateManager gameStateManager)
		{
			base.OnEnter(gameStateManager);

			ResetWorldAndUnloadResources();

			TBaseGame baseGame = base.BaseGame;

			// create collision callback
			mCollisionCallback = new TCollisionCallback();

			// create world manager
			mWorldManager = new TOopsWorldManager(baseGame, mCollisionCallback);
			// Publishes the new manager on the base game, so shared game code works with this
			// world.
			baseGame.WorldManager = mWorldManager;

			// set simulation step
			mWorldManager.Physics.Speed = 8f;// adjust game speed

			// set light direction
			Vector3 sunDir = new Vector3(-0.1f, -0.8f, -0.1f);
			// The raw vector has length about 0.812 (the square root of 0.66), so it is normalized
			// before being stored as the sun direction.
			sunDir.Normalize();

			TRenderManager.sSunDirection = sunDir;
			TRenderManager.sSunColor = Color.White;
            // create default camera 1
			this.mCameraPositions = new Vector3[2];
			{
				mCameraPositions[0] = new Vector3(0, 40, -350);
				mCameraPositions[1] = new Vector3(0, 40, -1800);
			}
			mCamera = new TCamera();
			mCamera.Position = mCameraPositions[0];
			baseGame.SetActiveCamera(mCamera);
			// The casts make this a float division. For example, 1280/720 gives about 1.78, where
			// integer division would give 1.
			mCamera.SetFOV(MathHelper.ToRadians(45.0f), (float)baseGame.Viewport.Width / (float)baseGame.Viewport.Height, 0.5f, 5000f);

			// turn off skybox
			baseGame.SkyBox = null;

			var presentationParameters = baseGame.GraphicsDevice.PresentationParameters;
			// A square 512x512 target, which is why Draw builds the reflection projection with an
			// aspect ratio of 1.0. Format and multisampling copy the back buffer.
			mReflectionTarget = new RenderTarget2D(baseGame.GraphicsDevice, 512, 512, 1, presentationParameters.BackBufferFormat, presentationParameters.MultiSampleType, presentationParameters.MultiSampleQuality);

			// setup scene			
			SetupScene();

			// game is started
			IsGameStarted = true;
		}

		public override void OnExit()
		{
			base.OnExit();

			// OnEnter creates a new reflection target on every entry.
			mReflectionTarget.Dispose();
		}

		public override void Update(float dt)
		{
			base.Update(dt);

			// Input runs after the base update on every frame. Which device is read depends on
			// whether a gamepad is connected.
			ProcessInput(dt);
		}

		public override void Draw(float dt)
		{
			base.Draw(dt);

			// Builds a debug overlay line each frame showing memory in use, yaw, charged power and
			// hook. It is appended to whatever DebugString already holds.
			StringBuilder str = new StringBuilder();
			str.Append("Total memory: ");
			str.Append(GC.GetTotalMemory(false));
			str.Append("\n");
			str.Append("Yaw: ");
			str.Append(mThrowYaw);
			str.Append("\n");
			str.Append("Power: ");
			str.Append(mPower);
			str.Append("\n");
			str.Append("Hook: ");
			str.Append(mHook);

			mBaseGame.DebugString += str.ToString();

			TLineManager lineManager = mBaseGame.LineManager;
			// The aim line is raised 10 units and runs 100 units along the current throw
			// direction, so it follows the yaw as it changes.
			Vector3 pos = Vector3.Up * 10;
			lineManager.AddLine(mBallStartPosition + pos, mBallStartPosition + mBallStartDirection * 100 + pos, Color.Red);

			TBaseGame baseGame = mBaseGame;
			GraphicsDevice device = baseGame.GraphicsDevice;

			// Reflection pass: the scene is drawn into the off-screen target before the target's
			// texture is given to the materials.
			device.SetRenderTarget(0, mReflectionTarget);
			device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1, 0);

			TCamera camera = baseGame.SceneManager.ActiveCamera;
			// Refreshes the view matrix so the Forward vector read below matches the camera's
			// position this frame.
			camera.UpdateMatrices();

			Vector3 eye = camera.Position;
			// Mirrors the eye across the plane Y=0. For example, preset (0, 40, -350) becomes (0,
			// -40, -350).
			eye.Y *= -1.0f;

			// The view matrix's Forward is the look direction with its Y negated (exactly so while
			// the camera does not yaw), so from the mirrored eye it points at the mirrored target.
			Vector3 target = eye + camera.View.Forward * 100.0f;
			// An up vector of Down flips the mirrored image upright. The identity world passed
			// beside it leaves this as the only camera transform.
			Matrix reflectionView = Matrix.CreateLookAt(eye, target, Vector3.Down);

			Matrix world = Matrix.Identity;
			// Same 45-degree field of view and clip distances as the main camera, but with aspect
			// 1.0 to match the square reflection target.
			Matrix proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), 1.0f, camera.NearPlaneDist, camera.FarPlaneDist);

			baseGame.RenderManager.DrawByCustomWorldViewMatrix(ref world, ref reflectionView, ref proj, ref eye);

			// Switches back to the back buffer, ending the reflection pass before its texture is
			// read below.
			this.mBaseGame.GraphicsDevice.SetRenderTarget(0, null);
			// XNA uses row vectors, so view comes first and projection second.
			Matrix reflectionViewProjection = reflectionView * proj;

			// These parameter names must exist in the PhongAOReflection effect that SetupScene
			// assigns to submaterials 3 and 7.
			mMeshEntity.Materials[3].EffectInstance.Parameters["reflectionViewProjection"].SetValue(reflectionViewProjection);
			mMeshEntity.Materials[3].EffectInstance.Parameters["reflectionTexture"].SetValue(mReflectionTarget.GetTexture());

			mMeshEntity.Materials[7].EffectInstance.Parameters["reflectionViewProjection"].SetValue(reflectionViewProjection);
			mMeshEntity.Materials[7].EffectInstance.Parameters["reflectionTexture"].SetValue(mReflectionTarget.GetTexture());
		}

		private void SetupScene()
		{
			// With the lane built from Z 0, the lane box runs from Z -500 to -3000. The rack spans
			// Z -2213.2 to about -2292.2 (three rows of 26.33).
			mPinStartPosition = new Vector3(85, 22, -(1812.5f + 400.7f)); // 30.4 is distance between pins on the same row and 26.33 is distance between pins on the different rows

			// create our lane
			CreateLane(new Vector3(88, 15, 0));
			// and create our pins
			CreatePins(mPinStartPosition);

			TBaseGame baseGame = base.BaseGame;

			// load and add bowling center to the scene
			string modelName = "Scene/BowlingCenter";
            // The mesh node is created with an empty name and holds the bowling center model.
            var entity = new TMeshEntity(baseGame.ContentManager.Load<Model>(modelName));
            TSceneNode node = base.BaseGame.SceneManager.CreateSceneNode("");
			node.AddEntity(entity);
			// Every submaterial first gets PhongAO. Then 3 and 7 are switched to the reflection
			// effect that Draw feeds.
			entity.SetMaterial(baseGame.MaterialManager, modelName, "Effect/PhongAO");
			mMeshEntity = entity;
	        mMeshEntity.SetSubMaterial(3, baseGame.MaterialManager, "Effect/PhongAOReflection");
            mMeshEntity.SetSubMaterial(7, baseGame.MaterialManager, "Effect/PhongAOReflection");

			List<TMaterial> materials = entity.Materials;
			// because it does not have texture this is why we have to load the texture programatically
			for (int index = 1; index < materials.Count; index++)
			{
				switch (index)
				{
					case 6:
					case 8:
					case 9:
						continue;
				}
				StringBuilder sb = new StringBuilder();
				sb.Append("Scene/");

				string meshName = entity.Model.Meshes[index].Name;
				// Drops everything up to and including the first underscore. For example,
				// "Obj_Floor" gives "Scene/Floor_AO". With no underscore IndexOf returns -1, so
				// the whole name is kept.
				meshName = meshName.Substring(meshName.IndexOf("_") + 1);

				sb.Append(meshName);
				sb.Append("_AO");

				materials[index].SetTexture(baseGame.ContentManager.Load<Texture2D>(sb.ToString()), "aoTexture");
			}
		}

		private void CreatePins(Vector3 startPosition)
		{
			TBaseGame baseGame = base.BaseGame;

			// 1 -> 1 pin
			// 2 -> 3 pin
			// 3 -> 6 pin
			// 4 -> 10 pin
			int numRows = 4;

			float distToNearestPin = 26.33f;
			float intervalBetweenPins = 30.4f;

			// The yaw, pitch and roll are all zero, so this is the identity rotation and every pin
			// stands upright.
			var rotation = Matrix.CreateFromYawPitchRoll(0, 0, 0);

			for (int cnt = 0; cnt < numRows; cnt++)
			{
				// each row begins with an offset depends on depth(or row number)
				// otherwise, it has the same width with total number of pins
				Vector3 rowBeginPosition = new Vector3(startPosition.X - cnt * intervalBetweenPins / 2, startPosition.Y, startPosition.Z - cnt * distToNearestPin);

				// create a row of pins
				for (int pinCnt = 0; pinCnt < cnt + 1; pinCnt++)
				{
					Vector3 position = rowBeginPosition;
					position.X += pinCnt * intervalBetweenPins;

					string pinModelName = "Model//BowlingPin";
					TOopsWorldObject pin = mWorldManager.AddBoxObject("", pinModelName, 360.0f, position, rotation, Vector3.One);
					// Attaching the pin's node to the scene root makes the physics object drawn.
					baseGame.SceneManager.RootNode.AddChild(pin.SceneNode);
					TMeshEntity entity = pin.SceneNode.Entities[0] as TMeshEntity;
					entity.SetMaterial(base.BaseGame.MaterialManager, pinModelName);
										
					mPins.Add(pin);

					// modify & adjust pins collision shapes
					CollisionBox pinCollisionBox = pin.Body.CollisionGroup.CollisionShapes[0] as CollisionBox;
					pinCollisionBox.OffsetPosition.Y = -15f;
					pin.Body.CalculateMassProperties(1.0f);
					pin.Body.CollisionGroup.CollisionShapes.Clear();

					float restitution = .5f;
					float staticFriction = .2f;
					float dynamicFriction = .2f;
					// Four spheres stacked along Y approximate the pin: a base (r 6 at -12.5), a
					// belly (r 6 at -1), a neck (r 2.5 at 7) and a head (r 3.5 at 15). All share
					// the same bounce and friction values.
					CollisionSphere collisionSphere = new CollisionSphere();
					collisionSphere.OffsetPosition = new Vector3(0, -12.5f, 0);
					collisionSphere.Radius = 6;
					collisionSphere.Restitution = restitution;
					collisionSphere.StaticFriction = staticFriction;
					collisionSphere.DynamicFriction = dynamicFriction;
					pin.Body.CollisionGroup.CollisionShapes.Add(collisionSphere);

					collisionSphere = new CollisionSphere();
					collisionSphere.OffsetPosition = new Vector3(0, -1f, 0);
					collisionSphere.Radius = 6;
					collisionSphere.Restitution = restitution;
					collisionSphere.StaticFriction = staticFriction;
					collisionSphere.DynamicFriction = dynamicFriction;
					pin.Body.CollisionGroup.CollisionShapes.Add(collisionSphere);

					collisionSphere = new CollisionSphere();
					collisionSphere.OffsetPosition = new Vector3(0, 7, 0);
					collisionSphere.Radius = 2.5f;
					collisionSphere.Restitution = restitution;
					collisionSphere.StaticFriction = staticFriction;
					collisionSphere.DynamicFriction = dynamicFriction;
					pin.Body.CollisionGroup.CollisionShapes.Add(collisionSphere);

					collisionSphere = new CollisionSphere();
					collisionSphere.OffsetPosition = new Vector3(0, 15, 0);
					collisionSphere.Radius = 3.5f;
					collisionSphere.Restitution = restitution;
					collisionSphere.StaticFriction = staticFriction;
					collisionSphere.DynamicFriction = dynamicFriction;

					pin.Body.CollisionGroup.CollisionShapes.Add(collisionSphere);

					pin.Body.LinearDamping = 0.1f;
					pin.Body.AngularDamping = 0.1f;
					// Doubles whatever acceleration the body already holds after creation.
					pin.Body.Acceleration *= 2;
					pin.Body.AngularMotionThreshold = 1.5f;
					pin.Body.LinearMotionThreshold = 1.5f;
				}
			}
		}

		private void ResetPins()
		{
			for (int cnt = 0; cnt < mPins.Count; cnt++)
			{
				// Each pin leaves the physics world before the list is cleared. CreatePins appends
				// to mPins, so skipping the clear would keep the old pins referenced.
				mWorldManager.RemoveWorldObject(mPins[cnt]);
			}

			// then clear them all
			mPins.Clear();

			// and repopulate them again
			CreatePins(mPinStartPosition);

			// clean up this ball as well
			if (mBallObject != null)
			{
				// Removing the ball and nulling the field makes the next ThrowBall build a new
				// one.
				mWorldManager.RemoveWorldObject(mBallObject);
			}
			mBallObject = null;
		}

		private void ThrowBall(Vector3 position, Vector3 direction, float power)
		{
			// The ball is built lazily on the first throw or after a reset. Later throws reuse the
			// same body and only reset its position and motion.
			if (mBallObject == null)
			{
				string geometryName = "Model//BowlingBall";
				TOopsWorldObject ballObject = this.mWorldManager.AddSphereObject("", geometryName, 160.0f, position, 1.0f);

				this.mBaseGame.SceneManager.RootNode.AddChild(ballObject.SceneNode);
				ballObject.Body.CalculateMassProperties(10.5f);
				ballObject.Body.CollisionShapes[0].StaticFriction = 0.2f;
				ballObject.Body.CollisionShapes[0].DynamicFriction = 0.2f;
				ballObject.Body.CollisionShapes[0].Restitution = 0.1f;

				ballObject.Body.AngularMotionThreshold = 1;
				ballObject.Body.LinearMotionThreshold = 1;

				this.mBallObject = ballObject;

				TMeshEntity entity = this.mBallObject.SceneNode.Entities[0] as TMeshEntity;
				entity.SetMaterial(BaseGame.MaterialManager, geometryName);
			}

			mBallObject.Body.Activate();
			mBallObject.Body.Position = position;
			// Speed is 200 times the charge. A full charge gives 200, half a second of holding
			// gives 100, and an instant tap gives almost 0.
			mBallObject.Body.Velocity = direction * (mPowerRange.Y - mPowerRange.X) * mPower;
			mBallObject.Body.Acceleration.Y = -9.8f;
			// Gravity is set each throw, and the hook becomes a constant sideways push. A positive
			// hook pushes toward +X.
			mBallObject.Body.Acceleration.X = mHook;
		}

		private void ProcessInput(float dt)
		{
			TInputManager inputManager = mBaseGame.InputManager;

			// Any connected gamepad takes over completely, and the keyboard is ignored while one
			// is present.
			if (inputManager.GetConnectedGamePadCount() > 0)
			{
				ProcessGamePadInput(dt);
			}
			else
			{
				ProessKeyboardInput(dt);
			}
		}

		private void ProessKeyboardInput(float dt)
		{
			TInputManager inputManager = mBaseGame.InputManager;

			{
				// get current state
				KeyboardState ks = inputManager.CurrentKeyboardState;

				// accumulate power
				if (ks.IsKeyDown(Keys.P))
				{
					// Charge rises by the frame time, so holding P for one second reaches the cap
					// of 1.
					mPower += dt;
					mPower = Math.Min(1.0f, mPower);
				}
				else if (inputManager.HasKeyRelease(Keys.P))
				{
					// The release check runs only when P is up, so a throw happens once per press
					// and the charge then restarts from zero.
					ThrowBall(mBallStartPosition, mBallStartDirection, mPower);
					mPower = 0.0f;
				}

				// translate
				Vector3 ballTranslation = Vector3.Zero;
				// Moves the start point sideways at 10 units per second.
				float translationSpeed = dt * 10.0f;
				if (ks.IsKeyDown(Keys.Left))
				{
					ballTranslation.X -= translationSpeed;
				}
				if (ks.IsKeyDown(Keys.Right))
				{
					ballTranslation.X += translationSpeed;
				}

				// check finally if we have any translation
				if (ballTranslation.X != 0)
				{
					mBallStartPosition.X += ballTranslation.X;
				}

				// rotate
				float yawSpeed = dt * 0.5f;
				if (ks.IsKeyDown(Keys.Up))
				{
					mThrowYaw -= yawSpeed;
				}
				if (ks.IsKeyDown(Keys.Down))
				{
					mThrowYaw += yawSpeed;
				}

				Matrix rotation = Matrix.CreateFromYawPitchRoll(mThrowYaw, 0, 0);
				// Yaw 0 gives Forward (0, 0, -1), down the lane toward the pins. Yaw -0.1 gives
				// about (0.0998, 0, -0.995).
				mBallStartDirection = Vector3.TransformNormal(Vector3.Forward, rotation);

				// hooking
				float hookSpeed = dt * 0.5f;
				if (ks.IsKeyDown(Keys.NumPad0))
				{
					mHook -= hookSpeed;
				}
				if (ks.IsKeyDown(Keys.NumPad1))
				{
					mHook += hookSpeed;
				}

				// reset
				if (inputManager.HasKeyPressed(Keys.R))
				{
					ResetPins();
				}

				// Each held key adds one unit on its axis. The move is 300 units per second per
				// axis, doubled with Shift, and diagonals are not normalized.
				Vector3 cameraTranslation = Vector3.Zero;
				if (ks.IsKeyDown(Keys.W))
				{
					cameraTranslation.Z -= 1.0f;
				}
				if (ks.IsKeyDown(Keys.S))
				{
					cameraTranslation.Z += 1.0f;
				}
				if (ks.IsKeyDown(Keys.A))
				{
					cameraTranslation.X -= 1.0f;
				}
				if (ks.IsKeyDown(Keys.D))
				{
					cameraTranslation.X += 1.0f;
				}
				if (ks.IsKeyDown(Keys.Q))
				{
					cameraTranslation.Y += 1.0f;
				}
				if (ks.IsKeyDown(Keys.E))
				{
					cameraTranslation.Y -= 1.0f;
				}
				if (ks.IsKeyDown(Keys.LeftShift))
				{
					cameraTranslation *= 2;
				}

				if (cameraTranslation.LengthSquared() > 0)
				{
					mCamera.Position += cameraTranslation * dt * 300;
				}

				if (ks.IsKeyDown(Keys.O))
				{
					// Points the camera at the world origin. Its position does not change.
					mCamera.LookAt(Vector3.Zero, Vector3.Up);
				}

				if (ks.IsKeyDown(Keys.D1))
				{
					mCamera.Position = mCameraPositions[0];
				}
				if (ks.IsKeyDown(Keys.D2))
				{
					mCamera.Position = mCameraPositions[1];
				}
			}
		}

		private void ProcessGamePadInput(float dt)
		{
			TInputManager inputManager = mBaseGame.InputManager;

			{
				// Only the first pad is read, even when several are connected.
				GamePadState padState = inputManager.GetGamePadState(0);

				// change camera
				if (inputManager.HasButtonPressed(Buttons.LeftTrigger))
				{
					mCamera.Position = mCameraPositions[0];
				}
				if (inputManager.HasButtonPressed(Buttons.RightTrigger))
				{
					mCamera.Position = mCameraPositions[1];
				}

				// accumulate power
				if (padState.IsButtonDown(Buttons.A))
				{
					mPower += dt;
					mPower = Math.Min(1.0f, mPower);
				}
				else if (inputManager.HasButtonReleased(Buttons.A))
				{
					ThrowBall(mBallStartPosition, mBallStartDirection, mPower);
					mPower = 0.0f;
				}

				// translate
				Vector3 ballTranslation = Vector3.Zero;
				float translationSpeed = dt * 10.0f;
				if (padState.IsButtonDown(Buttons.DPadLeft))
				{
					ballTranslation.X -= translationSpeed;
				}
				if (padState.IsButtonDown(Buttons.DPadRight))
				{
					ballTranslation.X += translationSpeed;
				}

				// check finally if we have any translation
				if (ballTranslation.X != 0)
				{
					mBallStartPosition.X += ballTranslation.X;
				}

				// rotate
				float yawSpeed = dt * 0.2f;
				if (padState.IsButtonDown(Buttons.RightShoulder))
				{
					mThrowYaw -= yawSpeed;
				}
				if (padState.IsButtonDown(Buttons.LeftShoulder))
				{
					mThrowYaw += yawSpeed;
				}

				Matrix rotation = Matrix.CreateFromYawPitchRoll(mThrowYaw, 0, 0);
				mBallStartDirection = Vector3.TransformNormal(Vector3.Forward, rotation);

				// hooking
				float hookSpeed = dt * 0.5f;
				if (padState.IsButtonDown(Buttons.X))
				{
					mHook -= hookSpeed;
				}
				if (padState.IsButtonDown(Buttons.Y))
				{
					mHook += hookSpeed;
				}

				// reset
				if (inputManager.HasButtonPressed(Buttons.B))
				{
					ResetPins();
				}
			}
		}

		private void CreateLane(Vector3 bottomCenter)
		{
			// The boxes are placed relative to bottomCenter. Each center is offset by half of that
			// box's size along Z, so consecutive pieces meet end to end.
			float length = 2500.0f;
			float width = 500.0f;
			float ballWidth = 105.0f;
			float ballLength = 150;
			float wallWidth = 24;
			float height = 30;
			float gutterHeight = 10.0f;

			// ground plane
			Vector3 position = Vector3.Zero;
			position = bottomCenter;
			position.Y -= height;
			position.Z -= width / 2;

			// With bottomCenter (88, 15, 0), the approach sits at Y -15 and Z -250. It is 105 + 48
			// + 20 = 173 wide, covering the lane, both walls and both gutters.
			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(ballWidth + wallWidth * 2 + gutterHeight * 2, height, width));

			// lane
			position = bottomCenter;
			position.Y -= height;
			// Lane center Z is -(500 + 1250) = -1750, so the lane continues where the approach
			// ends at Z -500.
			position.Z -= width + length / 2;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(ballWidth, height, length));

			// left gutter
			position = bottomCenter;
			// The gutter center sits 52.5 + 24 + 5 = 81.5 units off the lane axis, at X 169.5. The
			// right gutter mirrors it at X 6.5.
			position.X += ballWidth / 2 + wallWidth + gutterHeight / 2;
			position.Y -= height;
			position.Z -= width + length / 2;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(gutterHeight, height * 1.5f, length));

			// right gutter
			position = bottomCenter;
			position.X -= ballWidth / 2 + wallWidth + gutterHeight / 2;
			position.Y -= height;
			position.Z -= width + length / 2;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(gutterHeight, height * 1.5f, length));

			// base under lane and gutters
			position = bottomCenter;
			// The base drops a further 12 (half the wall width) below the lane, to Y -27.
			position.Y -= height + wallWidth / 2;
			position.Z -= width + length / 2;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(ballWidth + wallWidth * 2, height, length));

			// pit floor
			position = bottomCenter;
			position.Y -= height * 2;
			// The pit floor sits one box height lower, at Y -45. It is centered 75 past the lane
			// end, at Z -3075.
			position.Z -= width + length + ballLength / 2;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(ballWidth + wallWidth * 2, height, ballLength));

			// right gutter front bumper
			position = bottomCenter;
			position.X -= ballWidth / 2 + wallWidth + gutterHeight / 2;
			// The bumpers stand at the lane end, Z -3000. Each is 120 high and 300 deep, reaching
			// 150 on either side of the end.
			position.Z -= width + length;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(gutterHeight, height * 4, ballLength * 2));

			// left gutter front bumper
			position = bottomCenter;
			position.X += ballWidth / 2 + wallWidth + gutterHeight / 2;
			position.Z -= width + length;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(gutterHeight, height * 4, ballLength * 2));

			// end wall
			position = bottomCenter;
			// The end wall is centered at Z -3160, just past the 150-deep pit.
			position.Z -= width + length + ballLength + gutterHeight;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(ballWidth + wallWidth * 2 + gutterHeight * 2, height * 4, gutterHeight));

			// top cover
			position = bottomCenter;
			// The cover sits at Y 90 above the lane end, with the same depth as the bumpers.
			position.Y += height * 2.5f;
			position.Z -= width + length;

			mWorldManager.AddBoxObject("", "Primitive//Box", 0.0f, position, Matrix.Identity, new Vector3(ballWidth + wallWidth * 2, height, ballLength * 2));
		}
	}

	public class TCollisionCallback : ICollisionCallback
	{
		#region ICollisionCallback Members

		/// <summary>
		/// Returns true for every pair of shapes. The normal and contact points are never read.
		/// </summary>
		public bool OnCollided(CollisionShape shape0, CollisionShape shape1, ref Vector3 normal, IList<CollisionPoint> points)
		{
			return true;
		}

		#endregion
	}
}
