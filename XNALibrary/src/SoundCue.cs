/*
 * Wraps one XACT Cue together with an AudioEmitter for positional playback. LoadSound asks the
 * SoundBank for the cue named in the constructor or in the call. The Play methods and Dispose use
 * the cue without checking, so LoadSound must come first. Stop, Pause, Resume and the queries do
 * nothing or return false when no cue is loaded. The position field reaches the emitter only
 * through Update, Apply3D or the positional Play.
 */
#region Using Clauses

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace XNALibrary
{

    /// <summary>
    /// This class loads and plays back 3D sounds in an X3 Audio environment.
    /// </summary>
    public class SoundCue
    {

        #region Fields

        /// <summary>
        /// Starts at the origin and follows position only when Update, Apply3D or Play with a
        /// position copies it across. Setting Position alone does not move the sound.
        /// </summary>
        AudioEmitter emmitter = new AudioEmitter();
        private Vector3 position;
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Null until LoadSound runs; each LoadSound call replaces it with the cue returned by the
        /// bank.
        /// </summary>
        private Cue myCue;
        /// <summary>
        /// Stays null with the parameterless and position-only constructors, so those need the
        /// LoadSound overload that takes a name.
        /// </summary>
        private string soundName;

        #endregion

        #region Initialization

        /// <summary>
        /// No parameter constructor
        /// </summary>
        public SoundCue()
        {

        }

        /// <summary>
        /// This constructor will load a sound for playing, but the sound must have a position given
        /// to it via a later call to the Position setter for the sound to work correctly.
        /// </summary>
        /// <param name="soundName"></param>
        public SoundCue(string soundName)
        {
            // Records the name only; no cue exists until LoadSound runs.
            this.soundName = soundName;
        }

        /// <summary>
        /// This constructor will load a silent 3D sound that can be played manually via the Play() command
        /// The sound will have the position set in this constructor that will be re-applied to the sound on
        /// each play back.
        /// </summary>
        /// <param name="position"></param>
        public SoundCue(Vector3 position)
        {
            // The emitter is not updated here, so it stays at the origin until Update, Apply3D or
            // the positional Play runs.
            this.position = position;
        }

        /// <summary>
        /// This constructor will load a silent 3D sound that can be played manually via the Play() command
        /// The sound will have the position set in this constructor that will be re-applied to the sound on
        /// each play back. The given soundName will be loaded from the sound cue as well.
        /// </summary>
        /// <param name="soundName"></param>
        /// <param name="position"></param>
        public SoundCue(string soundName, Vector3 position)
        {
            this.soundName = soundName;
            this.position = position;
        }    

        /// <summary>
        /// Loads the sound using the given name in the constructor.
        /// </summary>
        /// <param name="bank"></param>
        public void LoadSound(SoundBank bank)
        {
            // The bank returns a new Cue on each call, and a cue can be played only once, so
            // replaying means calling LoadSound again. The cue being replaced is disposed first.
            if (myCue != null) myCue.Dispose();
            myCue = bank.GetCue(soundName);
        }

        /// <summary>
        /// Loads the sound regardless of what the name was given in the constructor.
        /// </summary>
        /// <param name="bank"></param>
        /// <param name="soundName"></param>
        public void LoadSound(SoundBank bank, string soundName)
        {
            this.soundName = soundName;
            if (myCue != null) myCue.Dispose();
            myCue = bank.GetCue(soundName);
        }

        #endregion

        /// <summary>
        /// Set's the sound's AudioEmitter to the same value as position.
        /// Make sure to call this and any position tracking source that needs to effect
        /// the position in the AudioListener's environment
        /// </summary>
        public void Update()
        {
            // This copy is what makes a new Position reach the emitter before the next
            // Play(listener).
            emmitter.Position = position;
        }

        /// <summary>
        /// Gets the sound ready to play back with the given position data.
        /// </summary>
        /// <param name="listener"></param>
        /// <param name="pos"></param>
        public void Apply3D(AudioListener listener, Vector3 pos)
        {
            // Stores the position as well, so later Update calls keep it. With no cue loaded, the
            // emitter still moves but nothing else happens.
            position = pos;
            emmitter.Position = position;
            if (myCue != null)
                myCue.Apply3D(listener, emmitter);
        }

        /// <summary>
        /// Plays the sound with the given listeners position to be the users perspective
        /// and the stored 3D position as the position to play it back from.
        /// </summary>
        /// <param name="listener"></param>
        /// <returns></returns>
        public SoundCue Play(AudioListener listener)
        {
            // Uses the emitter's current position, which is the last value copied by Update,
            // Apply3D or the positional Play, not necessarily the Position property.
            myCue.Apply3D(listener, emmitter);
            myCue.Play();
            return this;
        }

        /// <summary>
        /// Plays the specified sound as a 3D sound in an AudioListener's environment.
        /// The position passed here is the world position that the sound will emmit from.
        /// </summary>
        /// <param name="listener"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public SoundCue Play(AudioListener listener, Vector3 pos)
        {
            // Sets the position, the emitter and the cue in one go, so no separate Update is
            // needed.
            position = pos;
            emmitter.Position = position;
            myCue.Apply3D(listener, emmitter);
            myCue.Play();
            return this;
        }

        /// <summary>
        /// Plays a 3D sound without using a listener for position, only uses
        /// the position in the constructor for the sound.
        /// </summary>
        /// <returns></returns>
        public SoundCue Play()
        {
            // Skips Apply3D, so this call applies no listener-relative positioning.
            myCue.Play();
            return this;
        }

        /// <summary>
        /// Stops the sound from playing
        /// </summary>
        public void Stop()
        {
            // Immediate stops the sound at once rather than letting the cue play out its release.
            if (myCue != null)
                myCue.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// Pauses the sound
        /// </summary>
        public void Pause()
        {
            if (myCue != null)
                myCue.Pause();
        }

        /// <summary>
        /// Resumes the sound if it is paused
        /// </summary>
        public void Resume()
        {
            // Resume runs only for a paused cue; on a playing or stopped cue it does nothing.
            if (myCue != null && IsPaused())
                myCue.Resume();
        }

        /// <summary>
        /// Disposes of the cue so that the sound bank can be unloaded and reloaded.
        /// If Dispose is not called, that bank will never unload and reloading will be throw an
        /// exception.
        /// </summary>
        public void Dispose()
        {
            // Throws NullReferenceException if LoadSound never ran. Only the current cue is left to
            // dispose; LoadSound disposed the cues it replaced.
            myCue.Dispose();
        }

        #region Query Methods

        /// <summary>
        /// Determines if the sound is playing back or not.
        /// </summary>
        /// <returns>Bool true if playing back, false if not or loaded.</returns>
        public bool IsPlaying()
        {
            // Each query returns false when no cue is loaded, so false cannot tell an unloaded cue
            // from one in the opposite state. For example, IsStopped is false both for an unloaded
            // cue and for a playing one.
            if (myCue != null)
                return myCue.IsPlaying;
            else
                return false;
        }

        /// <summary>
        /// Determines if the sound is stopped or not.
        /// </summary>
        /// <returns>Bool true if stopped or never played, false if not stopped or not loaded.</returns>
        public bool IsStopped()
        {
            if (myCue != null)
                return myCue.IsStopped;
            else
                return false;
        }

        /// <summary>
        /// Determines if the sound is paused or not
        /// </summary>
        /// <returns>Bool true if paused, false if not paused or loaded.</returns>
        public bool IsPaused()
        {
            if (myCue != null)
                return myCue.IsPaused;
            else
                return false;
        }

        /// <summary>
        /// Denotes if the sound has been prepared to be played or not.
        /// </summary>
        /// <returns>True if ready for playback, false if not ready or not loaded.</returns>
        public bool IsPrepared()
        {
            if (myCue != null)
                return myCue.IsPrepared;
            else
                return false;
        }

        /// <summary>
        /// Determines if the sound/cue is preparing to play back or not.
        /// This means that the Cue is preloading stuff before the sound can play.
        /// </summary>
        /// <returns></returns>
        public bool IsPreparing()
        {
            if (myCue != null)
                return myCue.IsPreparing;
            else
                return false;
        }

        /// <summary>
        /// Denotes if the cue has been disposed or not.
        /// </summary>
        /// <returns></returns>
        public bool IsDisposed()
        {
            // A cue that was never loaded reports false, not disposed.
            if (myCue != null)
                return myCue.IsDisposed;
            else
                return false;
        }

        #endregion
 
    }
}
