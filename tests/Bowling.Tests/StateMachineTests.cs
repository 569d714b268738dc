/*
 * Tests TStateMachine's fading transitions with Probe, a TState that sets the protected exit time
 * and counts ToNextState calls. A state is Entering after SetState and becomes Normal once its
 * fade has run. Switching puts the old state into Exiting, and the machine keeps the old index in
 * State and the new one in PendingState until the exit fade ends. The new state then starts
 * Entering. GetStateFactor reports fade progress from 0 to 1.
 */
using Bowling.Game;
using Xunit;
using Phase = Bowling.Game.TState.TTransitionState;

namespace Bowling.Tests
{
    public class StateMachineTests
    {
        private class Probe : TState
        {
            public int NextCalls;

            public Probe(float exitTime)
            {
                // With 0.5 the exit lasts until the third 0.25 s Update; with 0, SetState hands
                // over to the next state at once.
                mExitTime = exitTime;
            }

            public override void ToNextState()
            {
                NextCalls++;
            }
        }

        private static TStateMachine Machine(params TState[] states)
        {
            TStateMachine machine = new TStateMachine();
            foreach (TState state in states)
            {
                machine.AddState(state);
            }
            return machine;
        }

        [Fact]
        public void StatesFadeInStartFadeOutAndThenSwitch()
        {
            Probe first = new Probe(0.5f);
            Probe second = new Probe(0f);
            TStateMachine machine = Machine(first, second);

            machine.SetState(0);
            Assert.Equal(Phase.Entering, first.TransitionState);
            Assert.Equal(0f, machine.GetStateFactor());
            machine.Update(0.25f);
            Assert.Equal(0.5f, machine.GetStateFactor());
            // The full 0.5 s has passed, yet the state stays Entering until the next Update.
            machine.Update(0.25f);
            Assert.Equal(Phase.Entering, first.TransitionState);
            machine.Update(0.25f);
            Assert.Equal(Phase.Normal, first.TransitionState);
            Assert.Equal(1f, machine.GetStateFactor());

            // The switch waits for the exit fade.
            machine.SetState(1);
            Assert.Equal(Phase.Exiting, first.TransitionState);
            machine.Update(0.25f);
            Assert.Equal(0.5f, machine.GetStateFactor());
            machine.Update(0.25f);
            // The exit lags in the same way: the switch happens on the third Update.
            Assert.Equal(0, machine.State);
            Assert.Equal(1, machine.PendingState);
            machine.Update(0.25f);
            Assert.Equal(1, machine.State);
            Assert.Equal(-1, machine.PendingState);
            Assert.Equal(Phase.Entering, second.TransitionState);
            // The Update that swaps states also moves the new state's fade to 0.5.
            Assert.Equal(0.5f, machine.GetStateFactor());

            // A state without exit time hands over at once.
            machine.SetState(0);
            Assert.Equal(0, machine.State);
            Assert.Equal(Phase.Exiting, second.TransitionState);
            Assert.Equal(Phase.Entering, first.TransitionState);
            Assert.Equal(-1, machine.PendingState);
        }

        [Fact]
        public void ToNextStateSkipsTheFadeInThenAsksTheStateButNotWhileExiting()
        {
            Probe first = new Probe(0.5f);
            TStateMachine machine = Machine(first, new Probe(0.5f));
            machine.SetState(0);

            // The first call only ends the fade-in; the probe's own ToNextState is not called.
            machine.ToNextState();
            Assert.Equal(Phase.Normal, first.TransitionState);
            Assert.Equal(0, first.NextCalls);

            machine.ToNextState();
            Assert.Equal(1, first.NextCalls);

            machine.SetState(1);
            // While a state is exiting, ToNextState neither calls the state nor hurries the
            // switch.
            machine.ToNextState();
            Assert.Equal(Phase.Exiting, first.TransitionState);
            Assert.Equal(1, first.NextCalls);
            Assert.Equal(0, machine.State);
        }
    }
}
