/*
 * Pairs a playing cue with the emitter that positions it; TAudioManager pools these wrappers for
 * 3D sounds.
 */
using Microsoft.Xna.Framework.Audio;

namespace Burst.Audio
{
    public class TCue3D
    {
        private Cue mCue;
        public Cue Cue
        {
            get { return mCue; }
            set { mCue = value; }
        }

        private AudioEmitter mEmitter;
        public AudioEmitter Emitter
        {
            get { return mEmitter; }
            set { mEmitter = value; }
        }

    }
}
