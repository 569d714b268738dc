/*
 * Declares a bowling game state that adds no behavior of its own. Each override only forwards to
 * the matching TBowlingState method, so entry, exit, the per-frame update and both draw passes run
 * exactly as in the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Burst.Audio;
using Burst.GUI;
using Burst.Game;
using Burst.Scene;
using Oops.Xna.Framework;
using Oops.Xna.Framework.Physics;
using Burst.Render3D;

namespace Bowling.Game
{
    public class TSingleChallengeState : TBowlingState
    {
        public override void OnEnter(TGameStateManager gameStateManager)
        {
            base.OnEnter(gameStateManager);
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
        }

        public override void Draw(float dt)
        {
            base.Draw(dt);
        }

        public override void DrawInterface(float dt)
        {
            base.DrawInterface(dt);
        }
    }
}
