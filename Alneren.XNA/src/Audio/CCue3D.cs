using Microsoft.Xna.Framework.Audio;

namespace Alneren.XNA.Audio
{
    /// <summary>
    /// An XACT cue played at a position in 3D: the emitter's place as heard by the listener.
    /// </summary>
    public class CCue3D
    {
        private Cue myCue;

        public CCue3D(Cue cue, AudioListener listener, AudioEmitter emitter)
        {
            myCue = cue;
            myCue.Apply3D(listener, emitter);
            myCue.Play();
        }

        public void Stop(AudioStopOptions stopOptions)
        {
            myCue.Stop(stopOptions);
        }

        public bool IsPlaying { get { return myCue.IsPlaying; } }
        public bool IsPreparing { get { return myCue.IsPreparing; } }
        public bool IsDisposed { get { return myCue.IsDisposed; } }
    }
}
