using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Burst.Game;
using Bowling.Game;
using Xunit;

namespace Bowling.Tests
{
    /// <summary>
    /// Plays the full version as a player at the keyboard who watches the screen.
    /// </summary>
    internal static class Bowler
    {
        private static readonly FieldInfo sMachine = typeof(TBowlingState).GetField("mStateMachine", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Turns trial mode off; the returned action turns it on again and restores TempData and TSaveData.
        /// </summary>
        public static Action Unlock()
        {
            Guide.SimulateTrialMode = false;
            int number = TempData.PlayerNumber;
            string[] names = (string[])TempData.PlayerNames.Clone();
            PlayerIndex[] pads = (PlayerIndex[])TempData.PlayerIndices.Clone();
            Color[] colors = (Color[])TempData.PlayerColor.Clone();
            return () =>
            {
                Guide.SimulateTrialMode = true;
                TempData.PlayerNumber = number;
                names.CopyTo(TempData.PlayerNames, 0);
                pads.CopyTo(TempData.PlayerIndices, 0);
                colors.CopyTo(TempData.PlayerColor, 0);
                GameRun.ResetScores();
            };
        }

        /// <summary>
        /// keys(state, frame) gives the next frame's keys (null, or frame 5000, ends the run). Every turn is
        /// thrown at once, as the Controller throws it on releasing P: from the leftmost spot turned fully left
        /// into the gutter at full power, or straight at the head pin where straight(game) holds.
        /// </summary>
        public static string Play(Func<TGameState, int, string> keys, Func<TBowlingState, bool> straight)
        {
            Hands hands = new Hands();
            return GameRun.Play("\n", (state, frame) =>
            {
                if (frame == 1)
                {
                    Console.SetIn(hands);
                }
                TBowlingState game = state as TBowlingState;
                if (game != null && SubState(game) == TBowlingState.TState.Adjust)
                {
                    Vector3 position = game.CenterThrowPosition;
                    float yaw = 0f;
                    if (!straight(game))
                    {
                        position.X = game.ThrowPositionRange.X;
                        yaw = 0.4f;
                    }
                    Vector3 direction = Vector3.TransformNormal(Vector3.Forward, Matrix.CreateFromYawPitchRoll(yaw, 0f, 0f));
                    game.ThrowBall(position, direction, 1f, 0f);
                }
                hands.Next = frame < 5000 ? keys(state, frame) : null;
            });
        }

        public static TBowlingState.TState SubState(TBowlingState game)
        {
            return (TBowlingState.TState)((TStateMachine)sMachine.GetValue(game)).State;
        }

        /// <summary>
        /// The key on every other frame, so that each one is a new press.
        /// </summary>
        public static string Tap(int frame, string key)
        {
            return frame % 2 == 0 ? key : "";
        }

        public static int Count(string text, string part)
        {
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }

        public static string SavePath()
        {
            return Path.Combine(Environment.GetEnvironmentVariable("HOME"), "SavedGames",
                Assembly.GetEntryAssembly().GetName().Name, TSaveData.sTitleName, TSaveData.sFileName);
        }

        public static void WriteTable(TScoreData table)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavePath()));
            using (FileStream stream = File.Create(SavePath()))
            {
                new XmlSerializer(typeof(TScoreData)).Serialize(stream, table);
            }
        }

        public static TScoreData ReadTable()
        {
            using (FileStream stream = File.OpenRead(SavePath()))
            {
                return (TScoreData)new XmlSerializer(typeof(TScoreData)).Deserialize(stream);
            }
        }

        private sealed class Hands : TextReader
        {
            public string Next = "";

            public override string ReadLine()
            {
                return Next;
            }
        }
    }

    public class FullGameTests : IDisposable
    {
        private readonly Action mRestore = Bowler.Unlock();

        public void Dispose()
        {
            mRestore();
        }

        // A gutter game ends on the result screen; Enter with no record leads to the ranking.
        [Fact]
        public void GutterGameShowsResultThenRanking()
        {
            GameRun.NewHome();
            bool ranked = false;
            string screen = Bowler.Play((state, frame) =>
            {
                ranked |= state is TScoreRankingState;
                return ranked && state is TTitleState ? null : Bowler.Tap(frame, "Enter");
            }, game => false);

            int result = screen.IndexOf("Ten Pin Bowling    Result #000000");
            Assert.True(result > 0, screen);
            string block = screen.Substring(result, screen.IndexOf("--- frame", result) - result);
            Assert.Contains("10 #000000", block);
            // Both balls and the total of every frame, the 10th frame's total now shown too.
            Assert.Equal(30, Bowler.Count(block, "\n0 #FFFFFF"));
            Assert.DoesNotContain("sound SE_13", screen);
            Assert.DoesNotContain("Please Enter Your Name", screen);
            Assert.True(screen.IndexOf("Ten Pin Bowling   Score Ranking #000000") > result);
        }

        // A record is named on the keyboard, saved to hs.sav and ranked, also in the next run.
        [Fact]
        public void RecordNameTypedOnKeyboardIsSavedAndRanked()
        {
            GameRun.NewHome();
            TScoreData seed = TScoreData.CreateSaveData();
            seed.Scores[9] = 0;
            Bowler.WriteTable(seed);
            string[] typing = { "Back", "", "Back", "", "Right", "", "Enter", "", "Right", "", "Enter", "", "P" };
            int naming = 0;
            int ranking = 0;
            int total = -1;
            string screen = Bowler.Play((state, frame) =>
            {
                TBowlingState game = state as TBowlingState;
                if (game != null)
                {
                    total = game.ActiveController.Score.GetTotalScore(9);
                }
                if (state is TEnterNameState)
                {
                    int i = naming++ - 32;
                    return i >= 0 && i < typing.Length ? typing[i] : "";
                }
                if (state is TScoreRankingState)
                {
                    return ranking++ < 40 ? "" : null;
                }
                return Bowler.Tap(frame, "Enter");
            }, game => game.ActiveController.Score.CurrentFrame == 0 && game.ActiveController.Score.CurrentBall == 0);

            int result = screen.IndexOf("Ten Pin Bowling    Result #000000");
            Assert.True(result > 0 && total > 0, screen);
            Assert.True(screen.IndexOf("sound SE_13", result) > result);
            int name = screen.IndexOf("Please Enter Your Name #FFFFFF");
            Assert.True(name > result);
            Assert.Contains("(Max. 15 Characters) #FFFFFF", screen);
            int at = result;
            foreach (string typed in new[] { "\n1P #FFFFFF\n_", "\n1 #FFFFFF\n_", "\n #FFFFFF\n_", "\nw #FFFFFF\n_", "\nwe #FFFFFF\n_",
                "Ten Pin Bowling   Score Ranking" })
            {
                at = screen.IndexOf(typed, at);
                Assert.True(at > 0, typed);
            }
            Assert.Contains("\nwe #FFFFFF\n" + total + " #FFFFFF", screen.Substring(at));
            TScoreData saved = Bowler.ReadTable();
            Assert.Equal("we", saved.PlayerNames[9]);
            Assert.Equal(total, saved.Scores[9]);
            Assert.Equal("Hook", saved.PlayerNames[8]);
            Assert.DoesNotContain("Lane", saved.PlayerNames);

            // A new run reads the table back from hs.sav.
            GameRun.ResetScores();
            screen = GameRun.Play("40\nDown\n\nDown\n\nEnter\n70\n");
            Assert.Contains("\nwe #FFFFFF\n" + total + " #FFFFFF", screen);
            Assert.DoesNotContain("Lane", screen);
        }

        // Score Ranking shows the default table; Escape and Enter return to the title.
        [Fact]
        public void ScoreRankingShowsDefaultTableAndReturnsToTitle()
        {
            GameRun.NewHome();
            string screen = GameRun.Play("40\nDown\n\nDown\n\nEnter\n70\nEscape\n70\nDown\n\nDown\n\nEnter\n70\nEnter\n70\n");
            int ranking = screen.IndexOf("Ten Pin Bowling   Score Ranking #000000");
            Assert.True(ranking > 0, screen);
            string rows = screen.Substring(ranking);
            int at = 0;
            foreach (string row in new[] { "Ace #FFFFFF\n220 #FFFFFF\n1 #000000", "Lane #FFFFFF\n130 #FFFFFF\n10 #000000" })
            {
                at = rows.IndexOf(row, at);
                Assert.True(at > 0, row);
            }
            Assert.Equal(3, Bowler.Count(screen, "music Audio/BGM/fire"));
            Assert.True(screen.LastIndexOf("music Audio/BGM/fire") > screen.LastIndexOf("Ten Pin Bowling   Score Ranking"));
        }

        // The table comes from hs.sav, read once per run.
        [Fact]
        public void HighScoresComeFromSaveFileOncePerRun()
        {
            GameRun.NewHome();
            TScoreData seed = TScoreData.CreateSaveData();
            seed.PlayerNames[0] = "Zed";
            seed.Scores[0] = 250;
            Bowler.WriteTable(seed);
            string screen = GameRun.Play("40\nDown\n\nDown\n\nEnter\n70\nEscape\n70\nDown\n\nDown\n\nEnter\n70\n", (state, frame) =>
            {
                // Once the table is loaded, the file goes; the second visit still shows the loaded table.
                if (state is TScoreRankingState)
                {
                    File.Delete(Bowler.SavePath());
                }
            });
            Assert.Equal(2, Bowler.Count(screen, "Zed #FFFFFF\n250 #FFFFFF"));
            Assert.DoesNotContain("Ace", screen);
        }
    }
}
