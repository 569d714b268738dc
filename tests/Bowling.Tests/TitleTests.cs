using Xunit;

namespace Bowling.Tests
{
    public class TitleTests
    {
        [Fact]
        public void TitleShowsMenuAndDescriptionFollowsFocus()
        {
            GameRun.NewHome();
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
    }
}
