/*
 * Runs a list of TState objects, addressed by index, one at a time, each with timed entry and exit
 * phases. SetState requests a change. When the current state has an exit time, SetState starts
 * that exit, and Update switches to the pending index and calls OnEnter once the exit time has
 * passed. Update also calls OnStartState when the entry time runs out. GetStateFactor turns phase
 * progress into a value from 0 to 1 for fading.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Bowling.Game
{
    public class TStateMachine
    {
        // member variables:

        private int mState = -1;
        private int mPendingState = -1;
        private List<TState> mStates = new List<TState>();

        // Initialization code:

        public TStateMachine()
        {
        }

        // Public member functions:

        public void AddState(TState state)
        {
            mStates.Add(state);
            // Links the state back to this machine; SetState(int, TState) replaces a slot without
            // doing so.
            state.StateMachine = this;
        }

        public void RemoveState(TState state)
        {
            // Removing from the list shifts later states down one index, so any stored indices
            // past it change.
            mStates.Remove(state);
        }

        public void SetState(int index, TState state)
        {
            mStates[index] = state; 
        }

        public float GetStateFactor()
        {
            float factor =1f;
            TState state = this.mStates[this.mState];
            if (state.TransitionState == TState.TTransitionState.Entering)
            {
                // For example, an EnterTime of 0.5 and a duration of 0.25 give 0.5. During exit,
                // an ExitTime of 0.5 and a duration of 0.1 give 0.8.
                factor = state.StateDuration / state.EnterTime;
            }
            else if (state.TransitionState == TState.TTransitionState.Exiting)
            {
                factor = 1.0f - state.StateDuration / state.ExitTime;
            }
            // Update adds dt after its transition check, so the duration can pass the phase's time
            // for one frame; the factor is held within 0 to 1.
            return MathHelper.Clamp(factor, 0.0f, 1.0f);
        }

        public void SetState(int stateIndex)
        {
            this.mPendingState = stateIndex;
            // The first call enters the state directly, with no exit phase.
            if (this.mState < 0)
            {
                this.mState = stateIndex;
                this.mStates[this.mState].OnEnter();
            }
            else if (this.mStates[this.mState].ExitTime <= 0.00001f)
            {
                // An exit time of about zero switches at once, with OnExit and OnEnter in the same
                // call.
                this.mStates[this.mState].OnExit();
                this.mState = stateIndex;
                this.mStates[this.mState].OnEnter();
                this.mPendingState = -1;
            }
            else
            {
                this.mPendingState = stateIndex;
                // Starts the current state's exit; Update completes the switch.
                this.mStates[this.mState].OnExit();
            }
        }

        public void Update(float dt)
        {
            if (mState >= 0)
            {
                TState.TTransitionState currentTransitionState = this.mStates[this.mState].TransitionState;
                float currentStateDuration = this.mStates[this.mState].StateDuration;

                if ((currentTransitionState == TState.TTransitionState.Entering) && (currentStateDuration >= this.mStates[this.mState].EnterTime))
                {
                    this.mStates[this.mState].OnStartState();
                }
                else if ((currentTransitionState == TState.TTransitionState.Exiting) && (currentStateDuration >= this.mStates[this.mState].ExitTime))
                {
                    this.mState = this.mPendingState;
                    this.mStates[this.mState].OnEnter();
                    this.mPendingState = -1;
                }
                this.mStates[this.mState].Update(dt);
            }
        }

        public void Draw()
        {
            this.mStates[this.mState].Draw();
        }

        public void ToNextState()
        {
            // During entry, the call skips straight to the started state. In the normal phase, the
            // state advances itself. During exit, the call is ignored.
            if (this.mStates[this.mState].TransitionState == TState.TTransitionState.Entering)
            {
                this.mStates[this.mState].OnStartState();
            }
            else if (this.mStates[this.mState].TransitionState == TState.TTransitionState.Normal)
            {
                this.mStates[this.mState].ToNextState();
            }
        }

        // Properties:
        public int State
        {
            get { return mState; }
        }

        public int PendingState
        {
            get { return mPendingState; }
        }
    }
}
