using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Burst.Game;
using Bowling.Game;

// Console is process-wide, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Bowling.Tests
{
    /// <summary>
    /// Runs the program as a player does: the script is standard input, one line a frame, and
    /// what it prints (screen texts, sound and music lines) is returned.
    /// </summary>
    public class GameRun : MainGame
    {
        private readonly Action<TGameState, int> mOnFrame;
        private int mFrame;

        private GameRun(Action<TGameState, int> onFrame, string[] args)
            : base("Bowling", args)
        {
            mOnFrame = onFrame;
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            mFrame++;
            if (mOnFrame != null)
            {
                mOnFrame(mGameStateManager.ActiveGameState, mFrame);
            }
        }

        /// <summary>
        /// Plays the script; onFrame, if given, sees the active state after each frame's update;
        /// args are the program arguments ("physics" opens the sandbox).
        /// </summary>
        public static string Play(string script, Action<TGameState, int> onFrame = null, string[] args = null)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(script));
            Console.SetOut(output);
            try
            {
                using (GameRun game = new GameRun(onFrame, args ?? new string[0]))
                {
                    game.Run();
                }
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        /// <summary>
        /// A fresh HOME for saved games and the default table in memory, as at a new start.
        /// </summary>
        public static string NewHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "bowling-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            ResetScores();
            return home;
        }

        /// <summary>
        /// The default table in memory, not yet loaded, as at a new start (HOME is kept).
        /// </summary>
        public static void ResetScores()
        {
            TSaveData.ScoreData = TScoreData.CreateSaveData();
            typeof(TSaveData).GetField("HasLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
    }
}
