/*
 * Drives multi-play through the program's console input. Each test starts with a fresh HOME, then
 * either feeds a fixed script to GameRun.Play or answers frame by frame through Bowler.Play. It
 * then searches the printed screen text for headings, rows and sound lines in order. Start is the
 * shared answer that walks from the title through the player-count screen and the setup into a
 * match. Each test instance turns trial mode off when built, and Dispose restores the saved player
 * data and score table, so changes such as a renamed player do not reach later tests.
 */
using System;
using System.Collections.Generic;
using Burst.Game;
using Bowling.Game;
using Xunit;

namespace Bowling.Tests
{
    public class MultiplayTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test unlocks the full game and holds
        /// its own restore action.
        /// </summary>
        private readonly Action mRestore = Bowler.Unlock();

        public void Dispose()
        {
            mRestore();
        }

        /// <summary>
        /// Title: Multi-Play; count screen: Enter (2 players); setup: P.
        /// </summary>
        private static string Start(TGameState state, int frame)
        {
            if (state is TTitleState)
            {
                // Frame 40 moves the title cursor down and frame 42 confirms; they are two frames
                // apart so each is a fresh press, and other title frames send nothing.
                return frame == 40 ? "Down" : frame == 42 ? "Enter" : "";
            }
            // After the title, Enter is tapped on even frames, which accepts the default two
            // players on the count screen; on the setup screen P is tapped instead to start the
            // match.
            return Bowler.Tap(frame, state is TMultiplaySetupState ? "P" : "Enter");
        }

        // The player count wraps within 2..8; Enter opens the setup.
        [Fact]
        public void PlayerCountWrapsWithinTwoToEightThenSetup()
        {
            GameRun.NewHome();
            string screen = GameRun.Play("40\nDown\n\nEnter\n70\nLeft\n\nRight\n\nRight\n\nEnter\n70\n");
            Assert.Contains("   Ten Pin Bowling          Game Setting #000000", screen);
            List<string> counts = new List<string>();
            // Each piece after a heading begins with the count that frame drew, and repeated
            // frames of one count collapse into one entry; the piece before the first heading
            // holds no count, so GetRange drops it below.
            foreach (string block in screen.Split("Number Of Player #000000\n"))
            {
                string count = block.Substring(0, block.IndexOf('\n'));
                if (counts.Count == 0 || counts[counts.Count - 1] != count)
                {
                    counts.Add(count);
                }
            }
            // From 2, Left wraps to 8, Right wraps back to 2, and a second Right gives 3.
            Assert.Equal(new[] { "2 #FFFFFF", "8 #FFFFFF", "2 #FFFFFF", "3 #FFFFFF" }, counts.GetRange(1, counts.Count - 1));
            // SE_8 after the last count screen marks the move to setup, which must then list rows
            // up to 3P.
            int setup = screen.IndexOf("sound SE_8", screen.LastIndexOf("Number Of Player"));
            Assert.True(setup > 0, screen);
            Assert.Contains("3P #FFFFFF", screen.Substring(setup));
            Assert.Contains("Press     Start to Start Game #FFFFFF", screen.Substring(setup));
        }

        // The setup rows, a name typed on the keypad, a pad given by P, P starts the match.
        [Fact]
        public void SetupEditsNameAndPadThenStartsMatch()
        {
            GameRun.NewHome();
            string screen = GameRun.Play("40\nDown\n\nEnter\n70\nEnter\n70\n"
                + "Enter\n\nBack\n\nBack\n\nEnter\n\nP\n\n"
                + "Enter\n\nEscape\n\nRight\n\nEnter\n\nP\n\nP\n40\n");
            int setup = screen.IndexOf("Press     Start to Start Game #FFFFFF");
            Assert.True(setup > 0, screen);
            string rows = screen.Substring(setup);
            Assert.Contains("1P #FFFFFF\n2P #FFFFFF\n1 #FFFFFF\n1 #FFFFFF", rows);
            Assert.Contains("(Max. 10 Characters) #FFFFFF", rows);
            int at = setup;
            // Each step must appear after the one before: the default name loses one character per
            // Back, Enter types q, editing closes and reopens, the pad prompt appears, and the
            // match starts with its music.
            foreach (string step in new[] { "\n1 #FFFFFF\n_", "\n #FFFFFF\n_", "\nq #FFFFFF\n_", "\nq #FFFFFF\n2P #FFFFFF",
                "\nq #FFFFFF\n_", "\nq #FFFFFF\n2P #FFFFFF", "Press      on desired controller \\nFor Player 1 #FFFFFF",
                "\nq #FFFFFF\n2P #FFFFFF", "sound SE_8", "music Audio/BGM/zero" })
            {
                at = screen.IndexOf(step, at);
                Assert.True(at > 0, step);
            }
            // The typed name is stored in TempData and outlives the run; Dispose copies the saved
            // names back.
            Assert.Equal("q", TempData.PlayerNames[0]);
        }

        // Players take turns by frame.
        [Fact]
        public void MatchTakesTurnsByFrame()
        {
            GameRun.NewHome();
            string screen = Bowler.Play((state, frame) =>
            {
                TBowlingState game = state as TBowlingState;
                // The run stops once play is back with 1P after 2P has moved past its first frame
                // and a ball is thrown, so 1P's Frame 2 Shot 1 has been printed.
                if (game != null && game.ActivePlayerIndex == 0 && game.Controllers[1].Score.CurrentFrame == 1
                    && Bowler.SubState(game) == TBowlingState.TState.BallThrown)
                {
                    return null;
                }
                return Start(state, frame);
            }, game => false);
            Assert.Contains("music Audio/BGM/zero", screen);
            List<string> turns = new List<string>();
            string[] lines = screen.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                // A Shot line joined with the line above it names the player and the shot; each
                // pair is kept once, in order of first appearance.
                if (lines[i].Contains("   Shot ") && !turns.Contains(lines[i - 1] + lines[i]))
                {
                    turns.Add(lines[i - 1] + lines[i]);
                }
            }
            Assert.Equal(new[] { "1P #000000Frame 1   Shot 1 #000000", "1P #000000Frame 1   Shot 2 #000000",
                "2P #000000Frame 1   Shot 1 #000000", "2P #000000Frame 1   Shot 2 #000000",
                "1P #000000Frame 2   Shot 1 #000000" }, turns);
        }

        // The result table sorted by total, the podium, then the title.
        [Fact]
        public void ResultTableThenPodiumThenTitle()
        {
            GameRun.NewHome();
            int shown = 0;
            // Only 2P's first ball goes straight at the head pin and every other throw is a gutter
            // ball, so 2P ends with the higher total and must rank first.
            string screen = Bowler.Play((state, frame) =>
            {
                TBowlingState game = state as TBowlingState;
                if (game == null || Bowler.SubState(game) != TBowlingState.TState.ShowResult)
                {
                    // Once all have bowled, the last replay is left to end by itself.
                    bool over = game != null && game.Controllers.TrueForAll(player => !player.Score.HasNextScore);
                    // Before the result substate, Start drives the match; once every player has no
                    // next score, empty answers let the final replay finish; once results have
                    // been shown, any later state ends the run.
                    return shown > 0 ? null : over ? "" : Start(state, frame);
                }
                shown++;
                // Enter on the 10th and 20th result frames moves from the table to the podium and
                // then onward.
                return shown == 10 || shown == 20 ? "Enter" : "";
            }, game => game.ActivePlayerIndex == 1 && game.ActiveController.Score.CurrentFrame == 0
                && game.ActiveController.Score.CurrentBall == 0);
            int table = screen.IndexOf("Ten Pin Bowling #000000");
            Assert.True(table > 0, screen);
            int podium = screen.IndexOf("sound SE_8", table);
            string tableView = screen.Substring(table, podium - table);
            // The podium view runs from the SE_8 frame to the second frame marker after it.
            string podiumView = screen.Substring(podium, screen.IndexOf("--- frame", screen.IndexOf("--- frame", podium) + 1) - podium);
            Assert.Contains("Result #000000\n1 #000000", tableView);
            int winner = tableView.IndexOf("\n2P #000000");
            // In the table, 2P's row must come before 1P's.
            Assert.True(winner > 0 && winner < tableView.IndexOf("\n1P #000000"));
            Assert.Contains("Result #000000\n2P #000000\n1P #000000", podiumView);
            Assert.DoesNotContain("10 #000000", podiumView);
            // The fire music must follow the next SE_8 after the podium.
            Assert.Contains("music Audio/BGM/fire", screen.Substring(screen.IndexOf("sound SE_8", podium + 1)));
        }
    }
}
