/*
 * Gives one handle over either a plain XNA Cue or a CCue3D, so callers can stop a sound and query
 * its state without knowing which kind was played. Each request is forwarded to whichever wrapped
 * cue is non-null.
 */
using Microsoft.Xna.Framework.Audio;

namespace Alneren.XNA.Audio
{
    public class CPlayedCue
    {
        /// <summary>
        /// Each constructor sets only one of these two fields, so the other stays null.
        /// </summary>
        Cue myCue;
        CCue3D myCue3D;

        public CPlayedCue(Cue cue)
        {
            myCue = cue;
        }

        public CPlayedCue(CCue3D cue)
        {
            myCue3D = cue;
        }

        /// <summary>
        /// Calls Stop on every wrapped cue that is non-null; with neither set it does nothing.
        /// </summary>
        public void Stop(AudioStopOptions stopOptions)
        {
            if (myCue != null)
            {
                myCue.Stop(stopOptions);
            }

            if (myCue3D != null)
            {
                myCue3D.Stop(stopOptions);
            }
        }

        /// <summary>
        /// Checks the plain cue first, then the 3D one, and reports false when both are null, for
        /// example when a constructor was given null.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                if (myCue != null)
                {
                    return myCue.IsPlaying;
                }
                else if (myCue3D != null)
                {
                    return myCue3D.IsPlaying;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Uses the same order as IsPlaying: plain cue first, then the 3D one, else false.
        /// </summary>
        public bool IsPreparing
        {
            get
            {
                if (myCue != null)
                {
                    return myCue.IsPreparing;
                }
                else if (myCue3D != null)
                {
                    return myCue3D.IsPreparing;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Unlike the other two queries, an empty wrapper reports true here, so a handle built from
        /// null reads as already disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                if (myCue != null)
                {
                    return myCue.IsDisposed;
                }
                else if (myCue3D != null)
                {
                    return myCue3D.IsDisposed;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
