/*
 * Drives the title screen with scripted keys through GameRun.Play and checks the logged screens
 * and sounds. It covers the menu items, the description that follows focus, wrapping on Down, the
 * Option submenu with its How To Play overlay, the music toggle, Credits and Exit. Each test
 * starts from GameRun.NewHome, and positions found with IndexOf check the order of events in the
 * log. Repeat builds longer scripts here and in SingleGameTests.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Bowling.Game;
using Burst.Game;
using Xunit;

namespace Bowling.Tests
{
    public class TitleTests
    {
        // Wait out the title's fade-in, then move the focus from Single Play to Option.
        private const string ToOption = "40\nDown\n\nDown\n\nDown\n\n";

        [Fact]
        public void TitleShowsMenuAndDescriptionFollowsFocus()
        {
            GameRun.NewHome();
            // After one Down the focus is on Multi-Play, whose description reports the trial lock.
            string screen = GameRun.Play("40\nDown\n\n");
            Assert.Contains("music Audio/BGM/fire", screen);
            foreach (string text in new[] { "Single Play", "Multi-Play", "Score Ranking", "Option", "Credits", "Exit" })
            {
                Assert.Contains(text + " #", screen);
            }
            Assert.Contains("Play a Ten Pin Bowling Game \\nTarget for 300 Marks! #FFFFFF", screen);
            Assert.Contains("sound SE_7", screen);
            Assert.Contains("Locked in Trial Mode \\nPress to Purchase this Game", screen);
        }

        [Fact]
        public void BrowsingDownWalksEveryDescriptionAndWraps()
        {
            GameRun.NewHome();
            // Six Downs pass all six items and wrap back to Single Play.
            string screen = GameRun.Play("40\n" + Repeat("Down\n\n", 6));
            int at = 0;
            foreach (string text in new[] { "Multi-Play #FFFFFF", "Play with Family", "Score Ranking #FFFFFF",
                "View Score Ranking", "Option #FFFFFF", "View How To Play", "Credits #FFFFFF", "Email: ",
                "Exit #FFFFFF", "Exit game", "Single Play #FFFFFF", "Play a Ten Pin" })
            {
                // Each search starts after the previous hit, so the texts must appear in this
                // order.
                at = screen.IndexOf(text, at + 1, StringComparison.Ordinal);
                Assert.True(at > 0, text);
            }
            // One focus sound for each Down.
            Assert.Equal(6, Regex.Matches(screen, "sound SE_7").Count);
        }

        [Fact]
        public void OptionOpensSubmenuAndEscapeReturnsWithSe9()
        {
            GameRun.NewHome();
            string screen = GameRun.Play(ToOption + "Enter\n\nEscape\n\n");
            string[] blocks = screen.Split("--- frame ");
            // The submenu frame is the first one with How To Play highlighted.
            string sub = Array.Find(blocks, b => b.Contains("How To Play #FFFFFF"));
            Assert.NotNull(sub);
            Assert.Contains("Disable Music #000000", sub);
            Assert.Contains("View controls #FFFFFF", sub);
            Assert.DoesNotContain("Single Play", sub);
            string last = blocks[blocks.Length - 1];
            Assert.Contains("Single Play #FFFFFF", last);
            Assert.Contains("Play a Ten Pin", last);
            // Escape plays SE_9 after the submenu has appeared.
            Assert.True(screen.IndexOf("sound SE_9") > screen.IndexOf("View controls"));
        }

        [Fact]
        public void HowToPlayTakesAllInputAndClosesWithSe14()
        {
            GameRun.NewHome();
            // The overlay slides in, ignores Down, closes on Enter; afterwards the menu moves again.
            string screen = GameRun.Play(ToOption + "Enter\n\nEnter\n50\nDown\n\nEnter\n50\nDown\n\n");
            int shown = screen.IndexOf("View controls");
            int closed = screen.IndexOf("sound SE_14");
            Assert.True(shown > 0 && closed > shown);
            // No SE_7 between showing the overlay and closing it shows that Down was ignored.
            Assert.DoesNotContain("sound SE_7", screen.Substring(shown, closed - shown));
            // The next item's description appears only after the overlay closes, once Down moves
            // the focus again.
            Assert.DoesNotContain("Enable / Disable Music", screen.Substring(0, closed));
            Assert.True(screen.IndexOf("Enable / Disable Music") > closed);
        }

        [Fact]
        public void MusicToggleStopsAndRestartsTheTitleSong()
        {
            GameRun.NewHome();
            // Down reaches Disable Music. The first Enter stops the music and relabels the item
            // Enable Music, and the second Enter restarts the title song.
            string screen = GameRun.Play(ToOption + "Enter\n\nDown\n\nEnter\n\nEnter\n\n");
            int stopped = screen.IndexOf("music stopped");
            int enableLabel = screen.IndexOf("Enable Music #FFFFFF");
            int restarted = screen.LastIndexOf("music Audio/BGM/fire");
            Assert.True(stopped > 0 && enableLabel > stopped && restarted > enableLabel);
            Assert.True(screen.LastIndexOf("Disable Music #FFFFFF") > restarted);
        }

        [Fact]
        public void CreditsShowsTheCreditTextAndPressingDoesNothing()
        {
            GameRun.NewHome();
            TGameState last = null;
            string screen = GameRun.Play("40\nUp\n\nUp\n\nEnter\n40\n", (state, frame) => last = state);
            int credits = screen.IndexOf("Email: contact@studio.example \\nCoordinator: Alex \\nProgrammer: Sam " +
                "\\nArtist: Robin \\nMusic:  #FFFFFF");
            int press = screen.IndexOf("sound SE_8");
            Assert.True(credits > 0 && press > credits);
            // No music event after the press shows that Credits starts nothing, and the run ends
            // still in TTitleState.
            Assert.DoesNotContain("music", screen.Substring(press));
            Assert.True(last is TTitleState);
        }

        [Fact]
        public void ExitEndsTheRun()
        {
            GameRun.NewHome();
            int last = 0;
            // Up from Single Play wraps to Exit.
            GameRun.Play("40\nUp\n\nEnter\n100\n", (state, frame) => last = frame);
            // The run stops at frame 43 although the script asks for 100 more frames, so choosing
            // Exit ends it.
            Assert.Equal(43, last);
        }

        internal static string Repeat(string text, int count)
        {
            return string.Concat(Enumerable.Repeat(text, count));
        }
    }
}
