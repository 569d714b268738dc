/*
 * Drives a game run started with the "physics" argument through a scripted key sequence. It checks
 * that the sandbox has no music or title menu, that the aim readout follows the keys, that a throw
 * knocks pins away and that R puts them back. The per-frame callback samples the world at frames
 * 10, 100, 211 and 213. Every Moved call shares one rack list: the first call fills it with the
 * pins' starting places, and later calls measure against those places.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Burst.Game;
using Burst.Game.Oops;
using Xunit;

namespace Bowling.Tests
{
    public class SandboxTests
    {
        // Pins (the bodies with more than one shape) farther than distance from their places (X, Z)
        // in rack; an empty rack takes their places.
        private static int Moved(TOopsWorldManager world, List<Vector3> rack, float distance)
        {
            int moved = 0;
            int i = 0;
            foreach (TOopsWorldObject pin in world.WorldObjects)
            {
                if (pin.Body.CollisionGroup.CollisionShapes.Count > 1)
                {
                    Vector3 place = new Vector3(pin.Position.X, 0f, pin.Position.Z);
                    if (rack.Count < 10)
                    {
                        rack.Add(place);
                    }
                    moved += Vector3.Distance(rack[i++], place) > distance ? 1 : 0;
                }
            }
            return moved;
        }

        [Fact]
        public void PhysicsArgumentOpensTheSandboxWhereAThrowScattersPinsAndRResets()
        {
            GameRun.NewHome();
            List<Vector3> rack = new List<Vector3>();
            int start = 0;
            int withBall = 0;
            int afterReset = 0;
            int scattered = 0;
            // Starting at -1 keeps the later assertion of 0 from passing if frame 213 is never
            // reached.
            int movedAfterReset = -1;
            // P charges for 60 frames and throws on release (frame 71); Up turns the aim and
            // NumPad1 the hook for the next throw; R at frame 212 sets up the pins again.
            string screen = GameRun.Play("10\n60 P\n\n20 Up\n20 NumPad1\n100\nR\n5\n", (state, frame) =>
            {
                TOopsWorldManager world = (TOopsWorldManager)state.BaseGame.WorldManager;
                if (frame == 10)
                {
                    Moved(world, rack, 0f);
                    start = world.WorldObjects.Count;
                }
                // By frame 100 the ball thrown on release at frame 71 is in the world, so the
                // count should be one above the start.
                withBall = frame == 100 ? world.WorldObjects.Count : withBall;
                // Frame 211 is the last frame before R; scattered counts pins more than 5 units
                // from their racked places.
                scattered = frame == 211 ? Moved(world, rack, 5f) : scattered;
                if (frame == 213)
                {
                    // One frame after R, each pin must be back within 1 unit of the place recorded
                    // at frame 10.
                    movedAfterReset = Moved(world, rack, 1f);
                    afterReset = world.WorldObjects.Count;
                }
            }, new[] { "physics" });
            Assert.DoesNotContain("music", screen);
            Assert.DoesNotContain("Single Play", screen);
            Assert.Contains("\\nYaw: 0\\nPower: 0\\nHook: 0 #FFFFFF\n--- frame 11\n", screen);
            Assert.Contains("\\nYaw: 0\\nPower: 0.99999565\\nHook: 0 #FFFFFF\n--- frame 71\n", screen);
            Assert.Contains("\\nYaw: -0.166666\\nPower: 0\\nHook: 0.16666", screen);
            Assert.Equal(10, rack.Count);
            Assert.Equal(start + 1, withBall);
            Assert.True(scattered >= 5, scattered + " pins scattered");
            Assert.Equal(0, movedAfterReset);
            Assert.Equal(start, afterReset);
        }
    }
}
