/*
 * Runs the game from the title into single play with scripted keys and per-frame callbacks through
 * GameRun.Play. It then reads the returned log, where "--- frame N" markers are mixed with screen
 * lines ending in a colour tag such as #FFFFFF and with sound and music events. Start and Skip
 * build the input script, Thrower throws balls directly through TBowlingState instead of charging
 * a throw, and FrameOf and ScreenAt find frames by what they show. The tests cover the score card,
 * aiming and throwing, pin counting, strikes, the replay and its recording buffer, the pause menu
 * and volume, the end of trial mode, and the developer keys.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Bowling.Game;
using Burst.Game;
using Burst.Scene;
using Xunit;

namespace Bowling.Tests
{
    public class SingleGameTests
    {
        // Title fade-in, Single Play, the bowling screen's fade (input ignored) up to frame 101.
        private const string Start = "40\nEnter\n62\n";
        // Enter on every other frame skips the score card and the replay.
        private static string Skip(int frames)
        {
            // Pairs each Enter with an empty script line and repeats the pair frames / 2 times
            // (integer division), so the script covers about the given number of frames.
            return TitleTests.Repeat("Enter\n\n", frames / 2);
        }

        // Throws straight from the centre moved by dx whenever a ball is due, as the Controller
        // does but without its random yaw (dx 0: two pins, dx 7: a strike).
        private static Action<TGameState, int> Thrower(float dx, Action<TBowlingState, int> observe = null)
        {
            // Outside TBowlingState the callback does nothing. It throws only while the controller
            // is enabled and no ball exists, so each throw waits until the previous ball is gone.
            return (state, frame) =>
            {
                TBowlingState bowling = state as TBowlingState;
                if (bowling == null)
                {
                    return;
                }
                if (bowling.ActiveController.IsEnabled && bowling.BallObject == null)
                {
                    // Only the sideways offset changes between callers; the direction and the last
                    // two arguments stay fixed.
                    bowling.ThrowBall(bowling.CenterThrowPosition + new Vector3(dx, 0, 0), Vector3.Forward, 1f, 0f);
                }
                if (observe != null)
                {
                    observe(bowling, frame);
                }
            };
        }

        // First screen from frame `from` on with a line starting with text (null: a blank screen,
        // "!text": a screen without it); -1 if none.
        private static int FrameOf(string output, string text, int from = 0)
        {
            // Splitting on the marker leaves the frame number at the start of each block. The
            // block before the first marker does not parse as a number and is skipped.
            foreach (string block in output.Split("--- frame "))
            {
                int end = block.IndexOf('\n');
                int frame;
                if (end < 0 || !int.TryParse(block.Substring(0, end), out frame) || frame < from)
                {
                    continue;
                }
                string lines = block.Substring(end);
                // A " #" colour tag marks a drawn text line, so null looks for a frame with none.
                // "!" matches the first frame without that line. Otherwise the text must start a
                // line, since "\n" is prefixed and lines itself begins with the newline.
                bool found = text == null ? !lines.Contains(" #")
                    : text.StartsWith("!") ? !lines.Contains("\n" + text.Substring(1)) : lines.Contains("\n" + text);
                if (found)
                {
                    return frame;
                }
            }
            return -1;
        }

        private static string ScreenAt(string output, int frame)
        {
            // Adding 10, the length of "--- frame ", starts the block at the frame number; the
            // block runs to the next marker or to the end of the output.
            string block = output.Substring(output.IndexOf("--- frame " + frame + "\n") + 10);
            int next = block.IndexOf("--- frame ");
            return next < 0 ? block : block.Substring(0, next);
        }

        [Fact]
        public void SinglePlayOpensTheLaneWithTheFirstScoreCard()
        {
            GameRun.NewHome();
            string screen = GameRun.Play("40\nEnter\n40\n");
            int card = FrameOf(screen, "Frame 1 #000000");
            // The log order shows the lane music starting only after the press sound.
            Assert.True(screen.IndexOf("music Audio/BGM/wish") > screen.IndexOf("sound SE_8"));
            string text = ScreenAt(screen, card);
            Assert.Equal(2, Regex.Matches(text, "1P #000000").Count);
            Assert.Contains("\n10 #000000", text);
            Assert.DoesNotContain("Single Play", text);
        }

        [Fact]
        public void ScoreCardMovesToAimingAfterTwoSeconds()
        {
            GameRun.NewHome();
            string screen = GameRun.Play("40\nEnter\n220\n");
            int card = FrameOf(screen, "Frame 1 #");
            int aim = FrameOf(screen, "Frame 1   Shot 1 #000000");
            // 150 to 200 frames brackets the two-second wait between the card and the aiming
            // prompt.
            Assert.InRange(aim - card, 150, 200);
        }

        [Fact]
        public void KeyboardChargeAndReleaseThrowsTheBall()
        {
            GameRun.NewHome();
            string screen = GameRun.Play(Start + Skip(20) + "10\n40 P\n\n30\n");
            string aim = ScreenAt(screen, FrameOf(screen, "Frame 1   Shot 1 #000000"));
            Assert.Contains("9 #000000\n1 #000000\n0 #000000", aim);
            // The ball rolls (lane sounds) on the frame P is released, not while it is held.
            Match thrown = Regex.Match(screen, "sound SE_3\nsound SE_1\n(sound .*\n)*--- frame (\\d+)");
            Assert.Equal(174, int.Parse(thrown.Groups[2].Value));
        }

        [Fact]
        public void ThrownBallScattersPinsAndTheyAreCounted()
        {
            GameRun.NewHome();
            string screen = GameRun.Play(Start + Skip(190), Thrower(0f));
            // One or more pin sounds from SE_2j to SE_2m must follow SE_11c; the character class
            // accepts any of the four.
            Assert.Matches("sound SE_11c\n(sound SE_2[jklm]\n)+", screen);
            // Starting the search at frame 150 passes over the card shown before the throw.
            int card = FrameOf(screen, "Frame 1 #", 150);
            Assert.Contains("2 #FFFFFF", ScreenAt(screen, card));
            Assert.True(FrameOf(screen, "Frame 1   Shot 2 #000000") > card);
        }

        [Fact]
        public void StrikeCheersAndMarksXWithoutATotalYet()
        {
            GameRun.NewHome();
            string screen = GameRun.Play(Start + Skip(270), Thrower(7f));
            Assert.Matches("sound SE_12[abc]\nsound SE_13[a-f]\n", screen);
            string card = ScreenAt(screen, FrameOf(screen, "Frame 2 #"));
            Assert.Contains("X #FFFFFF", card);
            Assert.DoesNotContain("0 #FFFFFF", card);
        }

        [Fact]
        public void ReplayRunsFromAFarCameraAndEnterSkipsIt()
        {
            GameRun.NewHome();
            float replayZ = 0f;
            float aimZ = 0f;
            // The idle stretch of 190 frames leaves the first replay running, so the camera is
            // sampled during it at frame 300; the later Enters skip the next replay.
            string screen = GameRun.Play(Start + Skip(80) + "190\n" + Skip(140), Thrower(0f, (bowling, frame) =>
            {
                float z = bowling.BaseGame.SceneManager.ActiveCamera.Position.Z;
                replayZ = frame == 300 ? z : replayZ;
                aimZ = frame == 370 ? z : aimZ;
            }));
            // The replay screen draws no text lines, so the first blank frame after 150 marks its
            // start and the next score card marks its end.
            int replay = FrameOf(screen, null, 150);
            int card = FrameOf(screen, "Frame 1 #", replay);
            Assert.True(card - replay > 60, "replay " + replay + " to " + card);
            Assert.True(replayZ <= -1600f, "replay camera at " + replayZ);
            Assert.Equal(-300f, aimZ);
            // The second blank stretch is the next replay, and Enter must cut it to the Frame 2
            // card within 10 frames.
            int second = FrameOf(screen, null, card);
            Assert.InRange(FrameOf(screen, "Frame 2 #", second) - second, 1, 10);
        }

        [Fact]
        public void ReplayShowsRecordedPlacesInTimeForLongStepsAndPastTheTimeLimit()
        {
            TSceneNode ball = new TSceneNode("ball");
            // The ball moves 30 units a second: 1 s recorded in 1/30 s steps, then 21 s in 1/60 s
            // steps, past the 20 s the buffer holds.
            foreach (float step in new[] { 1f / 30f, 1f / 60f })
            {
                TReplayObjects replay = new TReplayObjects();
                replay.StartRecord(ball);
                // The step > 0.02 test tells the two passes apart: 1 s of 1/30 s steps, or 21 s of
                // 1/60 s steps.
                for (float time = 0f; time < (step > 0.02f ? 1f : 21f); time += step)
                {
                    ball.Position = new Vector3(time * 30f, 2f, 3f);
                    replay.Record(step);
                }
                replay.StartReplay();
                for (float time = 1f / 60f; !replay.IsReplayEnded(); time += 1f / 60f)
                {
                    // Zeroing the position before each Replay means any position seen afterwards
                    // was applied by the replay.
                    ball.Position = Vector3.Zero;
                    replay.Replay(1f / 60f);
                    // The expected X is 30 units per second of replay time, capped at 20 s, and
                    // the 2-unit tolerance is 1/15 s of travel. For example, at 0.5 s X must be
                    // within 2 of 15, and Y 2 shows a recorded position was applied.
                    Assert.True(replay.IsReplayEnded()
                        || (ball.Position.Y == 2f && Math.Abs(ball.Position.X - Math.Min(time, 20f) * 30f) <= 2f), time + " " + ball.Position);
                }
            }
        }

        [Fact]
        public void PauseFreezesPlayResumesAndExitsToTitle()
        {
            GameRun.NewHome();
            // F1 pauses after 20 frames, the menu stays up for 200 frames, and F1 resumes. F1 then
            // Enter resumes through the menu, and a last F1, Up and Enter picks Exit Game.
            string screen = GameRun.Play(Start + "20\nF1\n200\nF1\n10\nF1\n\nEnter\n\nF1\n\nUp\n\nEnter\n40\n");
            int paused = FrameOf(screen, "Resume Game #FFFFFF");
            string menu = ScreenAt(screen, paused);
            foreach (string text in new[] { "How To Play #000000", "Disable Music #000000", "Music Volume: 100% #000000",
                "Sound Effect Volume: 50% #000000", "Exit Game #000000" })
            {
                Assert.Contains(text, menu);
            }
            int resumed = FrameOf(screen, "!Resume Game", paused);
            // The menu stays up through the 200-frame wait, so the pause lasts 200 to 202 frames.
            Assert.InRange(resumed - paused, 200, 202);
            // No aiming prompt appears before the resume, which shows play did not advance under
            // the menu.
            Assert.DoesNotContain("Shot 1", screen.Substring(0, screen.IndexOf("--- frame " + resumed)));
            int again = FrameOf(screen, "Resume Game #FFFFFF", resumed);
            // Enter on the highlighted Resume Game closes the menu within three frames.
            Assert.InRange(FrameOf(screen, "!Resume Game", again) - again, 1, 3);
            // The title music must restart after Exit Game was highlighted, and the final screen
            // is the title with Single Play focused.
            Assert.True(screen.LastIndexOf("music Audio/BGM/fire") > screen.LastIndexOf("Exit Game #FFFFFF"));
            Assert.Contains("Single Play #FFFFFF", screen.Substring(screen.LastIndexOf("--- frame")));
        }

        [Fact]
        public void MusicVolumeTunesWithLeftAndRight()
        {
            GameRun.NewHome();
            try
            {
                // Three Downs from Resume Game reach Music Volume and Enter starts tuning. 60
                // frames of Left bring it to 50%, 20 frames of Right bring it to 66%, and Enter
                // leaves tuning.
                string screen = GameRun.Play(Start + "20\nF1\n\nDown\n\nDown\n\nDown\n\nEnter\n60 Left\n\nDown\n\n20 Right\n\nEnter\n\n");
                int tune = FrameOf(screen, "<< Music Volume: 100% >> #FFFFFF");
                int low = FrameOf(screen, "<< Music Volume: 50% >> #FFFFFF");
                int high = FrameOf(screen, "<< Music Volume: 66% >> #FFFFFF", low);
                Assert.True(tune > 0 && low > tune && high > low, screen);
                // Only the three menu Downs play SE_7, so the Down pressed while tuning plays
                // nothing.
                Assert.Equal(3, Regex.Matches(screen, "sound SE_7").Count);
                Assert.True(FrameOf(screen, "Music Volume: 66% #FFFFFF") > high);
            }
            finally
            {
                // MediaPlayer is static, so the volume is put back even when an assertion fails;
                // otherwise later runs would start at the tuned level.
                MediaPlayer.Volume = 1f;
            }
        }

        [Fact]
        public void TrialStopsAfterFiveFramesAndReturnsToTitle()
        {
            GameRun.NewHome();
            int throws = 0;
            // Multi-Play stays locked on the title; four frames are struck by the score card
            // before the first throw, then two balls roll off the lane to end frame five.
            string screen = GameRun.Play("40\nDown\n\nEnter\n\nUp\n\nEnter\n62\n" + Skip(140) + "F1\n\nDown\n\nEnter\n40\n",
                (state, frame) =>
                {
                    TBowlingState bowling = state as TBowlingState;
                    if (bowling != null && bowling.ActiveController.IsEnabled && bowling.BallObject == null)
                    {
                        // throws keeps its value across frames, so the four AddScore(10) calls run
                        // only before the first throw and fill frames 1 to 4 with strikes.
                        for (; throws < 4; throws++)
                        {
                            bowling.ActiveController.Score.AddScore(10);
                        }
                        // Every ball uses this throw, 140 to the side and 300 up, so frame five
                        // gets two balls that miss the pins.
                        bowling.ThrowBall(bowling.CenterThrowPosition + new Vector3(140, 300, 0), Vector3.Forward, 1f, 0f);
                    }
                });
            // The lane music starts only once, so the Enter on locked Multi-Play opened no game.
            Assert.Single(Regex.Matches(screen, "music Audio/BGM/wish"));
            Assert.True(FrameOf(screen, "Frame 5   Shot 2") > 0);
            int end = FrameOf(screen, "Nice Play! \\nThis is the End of Trial Mode.");
            string panel = ScreenAt(screen, end);
            Assert.Contains("Purchase Full Game #FFFFFF", panel);
            Assert.Contains("Back To Menu #000000", panel);
            Assert.Equal(-1, FrameOf(screen, "Resume Game", end));
            Assert.True(FrameOf(screen, "Single Play #FFFFFF", end) > end);
            // The F1, Down and Enter at the end of the script move the end panel's focus to Back
            // To Menu and select it, so the title music starts a second time.
            Assert.Equal(2, Regex.Matches(screen, "music Audio/BGM/fire").Count);
        }

        [Fact]
        public void DeveloperKeysMoveTheCameraShowABannerAndRespawnPins()
        {
            GameRun.NewHome();
            string seen = "";
            bool respawned = false;
            // Keys 2, 3, 4, 5, 1 from frame 144 on, five frames apart; the first ball rolls at frame
            // 175; aiming the second ball, I at frame 389, R at 390, and the ball rolls the frame after.
            string script = Start + Skip(40) + "D2\n4\nD3\n4\nD4\n4\nD5\n4\nD1\n4\n" + Skip(200) + "20\nI\nR\n60\n";
            string screen = GameRun.Play(script, (state, frame) =>
            {
                TBowlingState bowling = state as TBowlingState;
                if (bowling == null)
                {
                    return;
                }
                Vector3 camera = bowling.BaseGame.SceneManager.ActiveCamera.Position;
                // Samples the camera every fifth frame from 144 to 164, once after each developer
                // key.
                if (frame >= 144 && frame <= 164 && (frame - 144) % 5 == 0)
                {
                    seen += camera.Y + "," + camera.Z + ";";
                }
                if (frame == 388 || frame == 389)
                {
                    seen += (bowling.Messenger.GetMessageCount() > 0) + ";";
                }
                bool aiming = bowling.ActiveController.IsEnabled && bowling.BallObject == null;
                // respawned carries the R press over to the next frame, so the second ball is
                // thrown once the pins are set up again.
                if (aiming && (frame == 175 || respawned))
                {
                    bowling.ThrowBall(bowling.CenterThrowPosition, Vector3.Forward, 1f, 0f);
                    respawned = false;
                }
                // The key is checked after the throw step, so the flag takes effect on the
                // following frame.
                respawned |= aiming && bowling.BaseGame.InputManager.HasKeyPressed(Keys.R);
            });
            // Camera Y,Z after keys 2, 3, 4, 5 and 1, where key 1 gives the Z of -300 the replay
            // test expects while aiming; then the banner is absent and present.
            Assert.Equal("40,-1800;50,-1800;70,-1600;70,-1600;40,-300;False;True;", seen);
            string second = screen.Substring(screen.IndexOf("Frame 1   Shot 2"));
            // Roll and pin sounds after the second shot's prompt show the respawned pins were hit.
            Assert.Matches("sound SE_3\nsound SE_1\n(sound SE_2[jklm]\n)+", second);
        }
    }
}
