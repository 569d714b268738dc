using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Burst.Game;
using Burst.Game.Oops;
using Bowling.Game;
using Oops.Xna.Framework.Physics;
using Xunit;

namespace Bowling.Tests
{
    /// <summary>
    /// The physics as the game drives it: the single-play rack and throws, and the world manager's
    /// colliders, objects and collision callback.
    /// </summary>
    public class PhysicsTests
    {
        /// <summary>
        /// Records the UserIndex pairs it is called with (lower first) and refuses the response for
        /// pairs holding a shape with UserIndex 3.
        /// </summary>
        private class RecordingCallback : ICollisionCallback
        {
            public List<string> Pairs = new List<string>();

            public bool OnCollided(CollisionShape shape0, CollisionShape shape1, ref Vector3 normal, IList<CollisionPoint> points)
            {
                int low = Math.Min(shape0.UserIndex, shape1.UserIndex);
                int high = Math.Max(shape0.UserIndex, shape1.UserIndex);
                if (!Pairs.Contains(low + "-" + high))
                {
                    Pairs.Add(low + "-" + high);
                }
                return high != 3;
            }
        }

        // The game's rule for a pin that is down.
        private static bool IsDown(TOopsWorldObject pin)
        {
            return pin.Body.Position.Y < 0f || pin.Body.Orientation.Up.Y < 0.5f;
        }

        /// <summary>
        /// Starts single play, throws as the game's controller does once the first rack stands
        /// frozen (frame 121), and plays on to frame 191 (23 simulated seconds later). pins gets
        /// the thrown-at pins by index and ball the thrown ball; rackFrozen says whether every pin
        /// was frozen, upright and in its place at the throw.
        /// </summary>
        private static string PlayThrow(Vector3 start, Vector3 direction, float power,
            TOopsWorldObject[] pins, TOopsWorldObject[] ball, bool[] rackFrozen)
        {
            GameRun.NewHome();
            return GameRun.Play("40\nEnter\n150\n", (state, frame) =>
            {
                TBowlingState bowling = state as TBowlingState;
                if (bowling == null || ball[0] != null)
                {
                    return;
                }
                int count = 0;
                bool frozen = true;
                foreach (TOopsWorldObject pin in ((TOopsWorldManager)bowling.BaseGame.WorldManager).WorldObjects)
                {
                    if (pin.Body.Tag == pin)
                    {
                        pins[pin.UserIndex] = pin;
                        count++;
                        frozen &= pin.IsDisabled() && pin.Body.Orientation.Up.Y > 0.999f &&
                            Vector3.Distance(pin.Body.Position, bowling.PinPositions[pin.UserIndex]) < 0.2f;
                    }
                }
                if (count == 10 && frozen)
                {
                    rackFrozen[0] = true;
                    bowling.ThrowBall(start, direction, power, 0f);
                    ball[0] = bowling.BallObject;
                }
            });
        }

        [Fact]
        public void RackFreezesAndAStraightThrowAtTheHeadPinKnocksPinsIntoThePit()
        {
            TOopsWorldObject[] pins = new TOopsWorldObject[10];
            TOopsWorldObject[] ball = new TOopsWorldObject[1];
            bool[] rackFrozen = new bool[1];
            // Power 0.5 is 140 units/s along -Z from the centre of the foul line.
            string screen = PlayThrow(new Vector3(88f, 10f, -423f), Vector3.Forward, 0.5f, pins, ball, rackFrozen);

            Assert.True(rackFrozen[0]);
            // The head pin is driven straight back into the 5 pin; the ball (radius 10) passes
            // between the 2 and 3 pins, whose lower spheres (5.1) are 15.2 from its path.
            Assert.True(IsDown(pins[0]));
            Assert.True(IsDown(pins[4]));
            Assert.False(IsDown(pins[1]));
            Assert.False(IsDown(pins[2]));
            Assert.True(ball[0].Body.Position.Y < -22f);
            // The game's callback heard the ball on the lane and then on a full rack.
            Assert.Contains("sound SE_3", screen);
            Assert.Contains("sound SE_11c", screen);
        }

        [Fact]
        public void GutterThrowLeavesAllTenStanding()
        {
            TOopsWorldObject[] pins = new TOopsWorldObject[10];
            TOopsWorldObject[] ball = new TOopsWorldObject[1];
            bool[] rackFrozen = new bool[1];
            // From the left edge of the lane, turned slightly left, into the -X gutter.
            PlayThrow(new Vector3(33f, 10f, -423f), Vector3.Normalize(new Vector3(-0.05f, 0f, -1f)), 0.5f, pins, ball, rackFrozen);

            Assert.True(rackFrozen[0]);
            foreach (TOopsWorldObject pin in pins)
            {
                Assert.False(IsDown(pin));
                Assert.True(pin.IsDisabled());
            }
            Assert.True(ball[0].Body.Position.Y < -22f);
        }

        /// <summary>
        /// Builds a world of the running game's classes, with the callback, and steps it frames
        /// times as the game does (Speed 20, 1/60 s a frame); step sees the world before each
        /// frame's update, at frame 0 to build it.
        /// </summary>
        private static void RunWorld(ICollisionCallback callback, int frames, Action<TOopsWorldManager, int> step)
        {
            GameRun.Play("\n", (state, frame) =>
            {
                if (frame != 1)
                {
                    return;
                }
                TOopsWorldManager world = new TOopsWorldManager(state.BaseGame, callback);
                world.Physics.Speed = 20f;
                for (int i = 0; i < frames; ++i)
                {
                    step(world, i);
                    world.Update(1f / 60f);
                }
            });
        }

        // A ball as ThrowBall makes it, with the given UserIndex.
        private static TOopsWorldObject AddBall(TOopsWorldManager world, Vector3 position, Vector3 velocity, int userIndex)
        {
            TOopsWorldObject ball = world.AddSphereObject("Ball", "Model//BowlingBall", 160f, position, 1f);
            ball.Body.CalculateMassProperties(70.5f);
            ball.Body.Velocity = velocity;
            ball.Body.CollisionShapes[0].UserIndex = userIndex;
            return ball;
        }

        [Fact]
        public void CallbackSeesBallLaneAndBallPinPairsAndFalseSkipsTheResponse()
        {
            RecordingCallback callback = new RecordingCallback();
            TOopsWorldObject ball = null;
            TOopsWorldObject pin = null;
            TOopsWorldObject refused = null;
            RunWorld(callback, 10, (world, frame) =>
            {
                if (frame > 0)
                {
                    return;
                }
                // A lane whose top is at Y 0, a pin box ahead of a ball rolling along -Z, and a
                // second ball whose pairs the callback refuses.
                world.AddBoxCollider(new Vector3(0f, -22.5f, -300f), new Vector3(300f, 45f, 800f));
                pin = world.AddBoxObject("", "Model//BowlingPin", 360f, new Vector3(0f, 19f, -60f), Matrix.Identity, Vector3.One);
                pin.Body.CalculateMassProperties(5f);
                pin.Body.CollisionShapes[0].UserIndex = 1;
                ball = AddBall(world, new Vector3(0f, 10f, 0f), new Vector3(0f, 0f, -140f), 2);
                refused = AddBall(world, new Vector3(100f, 10f, 0f), Vector3.Zero, 3);
            });

            Assert.Contains("0-2", callback.Pairs);
            Assert.Contains("1-2", callback.Pairs);
            Assert.Contains("0-3", callback.Pairs);
            Assert.True(pin.Body.Position.Z < -80f);
            Assert.InRange(ball.Body.Position.Y, 9f, 11f);
            Assert.True(refused.Body.Position.Y < -20f);
        }

        [Fact]
        public void FrozenBallStruckFromAboveWakesOnTheLaneAndTheOtherRebounds()
        {
            TOopsWorldObject low = null;
            TOopsWorldObject top = null;
            RunWorld(new RecordingCallback(), 13, (world, frame) =>
            {
                if (frame == 0)
                {
                    world.AddBoxCollider(new Vector3(0f, -22.5f, 0f), new Vector3(300f, 45f, 400f));
                    low = AddBall(world, new Vector3(0f, 10f, 0f), Vector3.Zero, 2);
                }
                if (frame == 12)
                {
                    Assert.True(low.IsDisabled());
                    top = AddBall(world, new Vector3(0f, 40f, 0f), new Vector3(0f, -100f, 0f), 2);
                }
            });

            // The lane holds the woken ball from the step it wakes, so the falling ball bounces
            // off it as off the lane (restitution 0.8, less one frame of gravity).
            Assert.False(low.IsDisabled());
            Assert.InRange(low.Body.Position.Y, 9.9f, 10.1f);
            Assert.InRange(top.Body.Velocity.Y, 70f, 80f);
        }

        [Fact]
        public void OverlappingStaticBoxesNeverMoveNorReachTheCallback()
        {
            RecordingCallback callback = new RecordingCallback();
            PhysicsComponent physics = null;
            TOopsWorldObject block = null;
            RunWorld(callback, 10, (world, frame) =>
            {
                if (frame > 0)
                {
                    return;
                }
                // Two colliders overlapping like the lane bed and its gutter, and a massless box
                // object sunk into both.
                world.AddBoxCollider(new Vector3(0f, -22.5f, 0f), new Vector3(110f, 45f, 400f));
                world.AddBoxCollider(new Vector3(50f, -26f, 0f), new Vector3(60f, 45f, 400f));
                block = world.AddBoxObject("", "Model//BowlingPin", 0f, new Vector3(50f, 0f, 0f), Matrix.Identity, Vector3.One);
                physics = world.Physics;
            });

            Assert.Empty(callback.Pairs);
            Assert.Equal(new Vector3(0f, -22.5f, 0f), physics.RigidBodies[0].Position);
            Assert.Equal(new Vector3(50f, -26f, 0f), physics.RigidBodies[1].Position);
            Assert.Equal(new Vector3(50f, 0f, 0f), block.Body.Position);
            Assert.Equal(Matrix.Identity, block.Body.Orientation);
        }
    }
}
