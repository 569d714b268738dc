/*
 * Screen state that lists saved high scores as ranked rows and returns to the title on confirm or
 * cancel input. OnEnter loads the font and textures, works out the layout from the viewport and
 * loads save data when a storage device exists. DrawInterface uses those fields, so it depends on
 * OnEnter having run first. Each frame it draws the background, a grey panel, the title bar and
 * one row per stored score, wrapping them all in a single Begin/End pair. Update only watches for
 * input and switches to TTitleState.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Burst.Game;

namespace Bowling.Game
{
	/// <summary>
	/// スコアランキング画面の処理を行うクラスです
	/// </summary>
	public class TScoreRankingState : TGameState
	{
		/// <summary>
		/// Holds the same title-bar slice layout as the table in TDrawHelper, whose own copy is
		/// private.
		/// </summary>
		static Rectangle[] sTitleBarRect = new Rectangle[]{
						new Rectangle(13, 12, 160, 90), 
						new Rectangle(163, 12, 30, 90), 
						new Rectangle(344, 12, 30, 90), 
						new Rectangle(248, 12, 30, 90)};
						

		private SpriteFont mFont;
		private Texture2D mBackgroundTexture;
		private Texture2D mInterfaceTexture;
		
		private Rectangle mFrameDestRect;
		private Rectangle mTitleBarDestRect;
		
		/// <summary>
		/// The viewport is cached in OnEnter and reused later to centre the title decoration and
		/// the score rows.
		/// </summary>
		private Viewport mViewport;
		/// <summary>
		/// この状態に入ったときに実行します
		/// </summary>
		/// <param name="gameStateManager">GameStateManager</param>
		public override void OnEnter(TGameStateManager gameStateManager)
		{
			base.OnEnter(gameStateManager);
			TBaseGame baseGame = BaseGame;
			mFont = baseGame.ContentManager.Load<SpriteFont>(@"Arial");
			mBackgroundTexture = baseGame.ContentManager.Load<Texture2D>(@"Texture/BowlingCenter2");
			mInterfaceTexture = baseGame.ContentManager.Load<Texture2D>(@"Texture/InterfaceExport");

			mViewport = baseGame.Viewport;
			Point leftTop = new Point(mViewport.Width / 10, mViewport.Height / 10);
			// The panel is inset by a tenth of the viewport on every side. Example: 1280x720 gives
			// an inset of (128, 72) and a 1024x576 panel.
			mFrameDestRect = new Rectangle(leftTop.X, leftTop.Y, mViewport.Width - leftTop.X * 2, mViewport.Height - leftTop.Y * 2);
			// The title bar is 700 px wide and centred horizontally at the panel's top edge.
			mTitleBarDestRect = new Rectangle(mViewport.Width / 2 - 350, leftTop.Y, 700, 70);

			// Without a storage device, loading is skipped and the ranking shows whatever
			// TSaveData.ScoreData already holds.
			if (baseGame.StorageDeviceManager.Device != null)
			{
				TSaveData.Load(baseGame.StorageDeviceManager.Device);
			}
			this.IsGameStarted = true;
		}

		/// <summary>
		/// この状態を抜けるときに実行します
		/// </summary>
		public override void OnExit()
		{
			base.OnExit();
		}

		/// <summary>
		/// the update implementation
		/// </summary>
		/// <param name="dt">delta time</param>
		public override void Update(float dt)
		{
			base.Update(dt);

			TInputManager inputManager = BaseGame.InputManager;
			// Input is ignored while a transition is running, so a held button cannot request
			// another state change.
			if (this.IsGameTransiting() == false)
			{
				// ゲームパッド操作の場合
				if (inputManager.GetConnectedGamePadCount() > 0)
				{
					// Whenever any gamepad is connected, only the A or B buttons are checked and
					// the keyboard is ignored.
					if (inputManager.HasButtonPressedForAll(Buttons.A) || inputManager.HasButtonPressedForAll(Buttons.B))
					{
						SetActiveGameState(new TTitleState());
					}
				}
				// キーボード操作の場合
				else
				{
					if (inputManager.HasKeyPressed(Keys.Escape) || inputManager.HasKeyPressed(Keys.Enter))
					{
						SetActiveGameState(new TTitleState());
					}
				}
			}

		}

		/// <summary>
		/// void Draw(float dt)
		/// </summary>
		/// <param name="dt">float</param>
		public override void Draw(float dt)
		{
			base.Draw(dt);
		}
		

		/// <summary>
		/// the draw interface implementation
		/// </summary>
		/// <param name="dt">delta time</param>
		public override void DrawInterface(float dt)
		{
			base.DrawInterface(dt);
			
			SpriteBatch spriteBath = BaseGame.SpriteBatch;
			spriteBath.Begin();
			spriteBath.Draw(mBackgroundTexture, Vector2.Zero, Color.White);
			spriteBath.Draw(mInterfaceTexture, mFrameDestRect, TRect.sRect[(int)TRect.TRectType.GraySquare], Color.White);
			DrawTitleBar(spriteBath);
			DrawScores(spriteBath);
			spriteBath.End();
		}

		private void DrawTitleBar(SpriteBatch spriteBatch)
		{
			// タイトルバーを描画
			int height = 90;
			spriteBatch.Draw(mInterfaceTexture, new Rectangle(mTitleBarDestRect.X, mTitleBarDestRect.Y, sTitleBarRect[0].Width, height), sTitleBarRect[0], Color.White);
			// Same three-slice layout as TDrawHelper.DrawTitleBar, with a fixed 90 px height.
			spriteBatch.Draw(mInterfaceTexture, new Rectangle(mTitleBarDestRect.X + sTitleBarRect[0].Width, mTitleBarDestRect.Y, mTitleBarDestRect.Width - sTitleBarRect[0].Width - sTitleBarRect[2].Width, height), sTitleBarRect[1], Color.White);
			spriteBatch.Draw(mInterfaceTexture, new Rectangle(mTitleBarDestRect.X + mTitleBarDestRect.Width - sTitleBarRect[2].Width, mTitleBarDestRect.Y, sTitleBarRect[2].Width, height), sTitleBarRect[2], Color.White);
			// The decoration sits 25 px right of the screen centre and is drawn at full opacity.
			spriteBatch.Draw(mInterfaceTexture, new Vector2(mViewport.Width / 2 + 25, mTitleBarDestRect.Y), sTitleBarRect[3], Color.White);

			spriteBatch.DrawString(mFont, "Ten Pin Bowling   Score Ranking", new Vector2(mTitleBarDestRect.X + sTitleBarRect[0].Width - 20, mTitleBarDestRect.Y + 20), Color.Black);
		}

		private void DrawScores(SpriteBatch spriteBatch)
		{
			// Rows start 10 px below the title bar and are 50 px apart. The 300 px name bar is
			// centred on the screen.
			Point leftTop = new Point(mViewport.Width / 2 - 150, mTitleBarDestRect.Bottom + 10);
			Point spaces = new Point(300, 50);
			Point scoreSize = new Point(100, 50);
			Point rankingSize = new Point(70, 50);

			// PlayerNames and Scores are indexed up to ScoreData.Count, so both must hold at least
			// that many entries.
			for (int i = 0; i < TSaveData.ScoreData.Count; ++i)
			{
				int y = leftTop.Y + i * spaces.Y;

				// 名前の枠を描画　
				this.DrawBar(spriteBatch, TRect.TRectsType.SmallBlackFrame, new Point(leftTop.X, y), spaces);
				spriteBatch.DrawString(mFont, TSaveData.ScoreData.PlayerNames[i], new Vector2(leftTop.X + 20, y), Color.White);
				
				// 得点を描画
				this.DrawBar(spriteBatch, TRect.TRectsType.SmallBlackFrame, new Point(leftTop.X + 398, y), scoreSize);
				spriteBatch.DrawString(mFont, TSaveData.ScoreData.Scores[i].ToString(CultureInfo.InvariantCulture.NumberFormat), new Vector2(leftTop.X + 420, y), Color.White);

				// 順位を描画
				this.DrawBar(spriteBatch, TRect.TRectsType.WhiteBar, new Point(leftTop.X - 197, y), rankingSize);
				// Rank 10 has two digits, so its label starts 7 px further left than single-digit
				// ranks.
				if (i == 9)
				{
					spriteBatch.DrawString(mFont, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat), new Vector2(leftTop.X - 180, y + 3), Color.Black);
				}
				else
				{
					spriteBatch.DrawString(mFont, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat), new Vector2(leftTop.X - 173, y + 3), Color.Black);
				}
			}
		}

		/// <summary>
		/// Three-slice bar that always uses the interface texture in white. It draws the middle
		/// before the right cap, unlike TDrawHelper.DrawBar.
		/// </summary>
		private void DrawBar(SpriteBatch spriteBatch, TRect.TRectsType rectType, Point leftTop, Point size)
		{
			// 左を描画
			spriteBatch.Draw(mInterfaceTexture, new Rectangle(leftTop.X, leftTop.Y, TRect.sRects[(int)rectType][0].Width, size.Y), TRect.sRects[(int)rectType][0], Color.White);
			// 真ん中
			spriteBatch.Draw(mInterfaceTexture, new Rectangle(leftTop.X + TRect.sRects[(int)rectType][0].Width, leftTop.Y, size.X - TRect.sRects[(int)rectType][0].Width - TRect.sRects[(int)rectType][2].Width, size.Y), TRect.sRects[(int)rectType][1], Color.White);
			// 右を描画
			spriteBatch.Draw(mInterfaceTexture, new Rectangle(leftTop.X + size.X - TRect.sRects[(int)rectType][2].Width, leftTop.Y, TRect.sRects[(int)rectType][2].Width, size.Y), TRect.sRects[(int)rectType][2], Color.White);
		}
	}
}
