/*
 * Base class for game-flow states. OnEnter, OnStartState and OnExit set the Entering, Normal and
 * Exiting phases, and each one restarts StateDuration, which Update then accumulates.
 * StateDuration therefore measures time spent in the current phase. EnterTime and ExitTime default
 * to half a second, are exposed read-only, and can be changed by subclasses, as TBallThrownState
 * does.
 */
namespace Bowling.Game
{
    public class TState
    {
        public enum TTransitionState
        {
            Normal = 0,
            Entering,
            Exiting,
            StateCount
        }

        protected TTransitionState mTransitionState;
        protected float mStateDuration;
        protected TStateMachine mStateMachine;
        protected float mEnterTime = 0.5f;
        protected float mExitTime = 0.5f;

        //Properties

        public TTransitionState TransitionState
        {
            get { return mTransitionState; }
        }

        public float StateDuration
        {
            get { return mStateDuration; }
        }

        public float EnterTime
        {
            get { return mEnterTime; }
        }

        public float ExitTime
        {
            get { return mExitTime; }
        }

        public TStateMachine StateMachine
        {
            set { mStateMachine = value; }
        }


        //Public methods
        public TState()
        {
  
        }

        /// <summary>
        /// An override that calls this base first can then replace the phase, as TBallThrownState
        /// sets Normal to skip Entering.
        /// </summary>
        public virtual void OnEnter()
        {
            mTransitionState = TTransitionState.Entering;
            mStateDuration = 0.0f;
        }

        public virtual void OnStartState()
        {
            mTransitionState = TTransitionState.Normal;
            mStateDuration = 0.0f;
        }

        public virtual void OnExit()
        {
            mTransitionState = TTransitionState.Exiting;
            mStateDuration = 0.0f;
        }

        public virtual void ToNextState()
        {

        }
        
        public virtual void Draw()
        {
            
        }

        /// <summary>
        /// Subclass overrides must call this base for StateDuration to keep counting.
        /// </summary>
        public virtual void Update(float dt)
        {
            mStateDuration += dt;
        }
    }
}
