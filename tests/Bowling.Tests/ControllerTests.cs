/*
 * Runs the game through GameRun.Play with a scripted key timeline and checks the active player's
 * aim limits and charge behaviour from a per-frame callback. At frame 300 the callback captures
 * the game state and its active controller and sets rotation near a limit. It samples position,
 * rotation and hook as each held-key block ends. Once P is held, it tracks power until the ball
 * object appears, then records the ball's speed once.
 */
using Bowling.Game;
using Microsoft.Xna.Framework;
using Xunit;

namespace Bowling.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void AimIsClampedAndFullChargeFiresByItselfWithPowerZero()
        {
            GameRun.NewHome();
            TBowlingState game = null;
            TController player = null;
            float lastPower = 0f;
            // -1 means the ball speed has not been sampled yet. A speed from Length() is never
            // negative, so the first real sample ends the last branch.
            float throwSpeed = -1f;
            Vector3 leftLimits = Vector3.Zero;
            Vector3 rightLimits = Vector3.Zero;
            // Frames 301-400 hold Left/Up/NumPad1, 401-440 Right/Down, then P is held.
            GameRun.Play("40\nEnter\n259\n100 Left Up NumPad1\n40 Right Down\n200 P\n", (state, frame) =>
            {
                if (frame == 300)
                {
                    game = (TBowlingState)state;
                    player = game.ActiveController;
                    Assert.True(player.IsEnabled);
                    // The 100 frames of held keys then push rotation from 0.35 up to the 0.4 that
                    // the asserts expect at frame 400.
                    player.Rotation = 0.35f;
                }
                else if (frame == 400)
                {
                    // Packs three readings into one Vector3 (X = throw position X, Y = rotation, Z
                    // = hook), so a single Equal checks every left-side value.
                    leftLimits = new Vector3(player.ThrowPosition.X, player.Rotation, player.Hook);
                    // Starts 3 short of X 143 and 0.05 short of rotation -0.4, the right-side
                    // values asserted below, which the 40 frames of Right and Down must reach.
                    player.ThrowPosition = new Vector3(140f, player.ThrowPosition.Y, player.ThrowPosition.Z);
                    player.Rotation = -0.35f;
                }
                else if (frame == 440)
                {
                    rightLimits = new Vector3(player.ThrowPosition.X, player.Rotation, player.Hook);
                }
                else if (frame > 440 && throwSpeed < 0f)
                {
                    // While there is no ball, the latest charge is kept, so lastPower ends as the
                    // power on the last frame before the throw. The first frame with a ball
                    // records its speed.
                    if (game.BallObject == null)
                    {
                        lastPower = player.Power;
                    }
                    else
                    {
                        throwSpeed = game.BallObject.Body.Velocity.Length();
                    }
                }
            });

            Assert.Equal(new Vector3(33f, 0.4f, -1.5f), leftLimits);
            Assert.Equal(143f, rightLimits.X);
            Assert.Equal(-0.4f, rightLimits.Y);
            // Fired while P was still held, after the charge rose past 1 toward 2.
            Assert.InRange(lastPower, 1.99f, 2f);
            // Ball speed is 100 + 80 * power: power folded back from 2 to 0.
            Assert.InRange(throwSpeed, 97f, 101f);
        }
    }
}
