/*
 * Plays background music through MediaPlayer and XACT sound cues, which can be given a 3D position
 * relative to one shared listener. Songs are loaded by name into a dictionary. Only one song plays
 * at a time, and the pause flag tracks whether the player paused the music. Each XACT cue that
 * starts playing is kept in a fixed slot array until Update sees that it has stopped. Update also
 * moves any music fade forward by the elapsed game time. XACTProjectName must run before sounds
 * are played or the component is disposed, because it creates the engine and banks that those
 * calls use.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using XNALibrary;

namespace XNALibrary
{
	public class AudioManager : GameComponent
	{
        /// <summary>
        /// Caps the number of sounds tracked at once. When all 300 slots are taken, PlaySound still
        /// loads and returns a cue but does not play it.
        /// </summary>
        const int MaxSounds = 300;

        /// <summary>
        /// Keyed by the name given to LoadSong, which can differ from the path the song was loaded
        /// from.
        /// </summary>
        Dictionary<string, Song> songs = new Dictionary<string, Song>();

        ContentManager content;

        AudioEngine engine;
        SoundBank soundBank;
        WaveBank waveBank;

        /// <summary>
        /// A null slot is free. PlaySound fills slots, and Update sets a slot back to null once its
        /// cue reports that it is not playing.
        /// </summary>
        SoundCue[] playingSounds = new SoundCue[MaxSounds];

        AudioListener listener = new AudioListener();

		public Song currentSong = null;
		bool isMusicPaused = false;

        /// <summary>
        /// A linear fade. For example, with source 1, target 0 and a 2 second duration, after 0.5 s
        /// GetVolume returns Lerp(1, 0, 0.25) = 0.75.
        /// </summary>
        struct MusicFadeEffect
        {
            public MusicFadeEffect(float sourceVolume, float targetVolume, TimeSpan duration)
            {
                SourceVolume = sourceVolume;
                TargetVolume = targetVolume;
                time = TimeSpan.Zero;
                this.duration = duration;
            }

            public float SourceVolume;
            public float TargetVolume;

            readonly TimeSpan duration;
            TimeSpan time;

            /// <summary>
            /// Advances the effect by the given time interval.
            /// </summary>
            /// <param name="time"></param>
            /// <returns>True if target volume has been reached.</returns>
            public bool Update(TimeSpan time)
            {
                // Time is clamped to the duration, so the interpolation factor stays at or below 1
                // and the volume never passes the target.
                this.time += time;

                if (this.time >= duration)
                {
                    this.time = duration;
                    return true;
                }
                else
                    return false;
            }

            public float GetVolume()
            {
                return MathHelper.Lerp(SourceVolume, TargetVolume, (float)time.Ticks / duration.Ticks);
            }
        }

        bool isFading = false;
        /// <summary>
        /// This is a struct held in a field, so calling Update on it changes the stored time in
        /// place rather than on a copy.
        /// </summary>
        MusicFadeEffect fadeEffect;

        /// <summary>
        /// 3D position of player
        /// </summary>
        public Vector3 ListenerPosition
        {
            get { return listener.Position; }
            set { listener.Position = value; }
        }

        /// <summary>
        /// Gets or sets the current song.
        /// </summary>
        public Song CurrentSong
        {
            get { return currentSong; }
            set { currentSong = value; }
        }

        /// <summary>
        /// Sets the volume of the currently playing song.
        /// </summary>
        public float MusicVolume
        {
            get { return MediaPlayer.Volume; }
            set { MediaPlayer.Volume = value; }
        }

        public bool IsSongActive
        {
            // MediaPlayer counts a paused song as not stopped, so this is also true while the
            // music is paused.
            get { return (currentSong != null) && (MediaPlayer.State != MediaState.Stopped); }
        }

        /// <summary>
        /// True if a song has been AND the music is currently paused.
        /// </summary>
        public bool IsSongPaused
        {
            get { return (currentSong != null) && isMusicPaused; }
        }

        public AudioManager(Game game)
            : base(game)
        {
            // Uses a separate ContentManager that shares the game's services and root folder.
            // Songs are loaded through it.
            content = new ContentManager(game.Content.ServiceProvider, game.Content.RootDirectory);
        }

        /// <summary>
        /// An alternate constructor that uses a custom content directory.
        /// </summary>
        public AudioManager(Game game, string contentFolder)
            : base(game)
        {
            content = new ContentManager(game.Content.ServiceProvider, contentFolder);
        }

        /// <summary>
        /// Builds paths from GameManager.content.RootDirectory, not from this component's own
        /// content manager. With root "Content" and name "Audio", the engine reads
        /// "Content\Audio.xgs". The wave bank and sound bank file names are fixed.
        /// </summary>
        public void XACTProjectName(string name)
        {
            engine = new AudioEngine(
                GameManager.content.RootDirectory + @"\" + name + ".xgs");
			waveBank = new WaveBank(
                engine, GameManager.content.RootDirectory + @"\Wave Bank" + ".xwb");
			soundBank = new SoundBank(
                engine, GameManager.content.RootDirectory + @"\Sound Bank" + ".xsb");
        }

        /// <summary>
        /// Calls Dispose on the sound bank, the wave bank, the engine and the content manager that
        /// holds the songs, in that order. The first three must exist, so XACTProjectName must have
        /// run first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            soundBank.Dispose();
            waveBank.Dispose();
            engine.Dispose();
            content.Dispose();
            base.Dispose(disposing); 
        }

		#region Music

        public void LoadSong(string songName)
        {
            LoadSong(songName, songName);
        }

        /// <summary>
        /// A name can be loaded only once. A repeated name throws before anything is loaded.
        /// </summary>
        public void LoadSong(string songName, string songPath)
        {
            if (songs.ContainsKey(songName))
            {
                throw new InvalidOperationException(string.Format("Song '{0}' has already been loaded", songName));
            }

            songs.Add(songName, content.Load<Song>(songPath));
        }
        
        /// <summary>
        /// Starts playing the given song and loops it.
        /// </summary>
        public void PlaySong(string songName)
        {
            PlaySong(songName, true);
        }

        /// <summary>
        /// Plays a song by its name, with the option to loop.
        /// </summary>
        public void PlaySong(string songName, bool loop)
        {
            // If no song has been played yet, the song is looked up, and a missing name throws
            // KeyNotFoundException here. Whatever MediaPlayer plays is stopped, so the next check
            // starts the song.
            if (currentSong == null)
            {
                currentSong = songs[songName];
                MediaPlayer.Stop();
            }
            // A different song was asked for, or the music is stopped (never started, stopped, or
            // ended without looping). The current one is stopped, the new one is looked up, the
            // pause flag is cleared, the loop flag is applied and playback starts.
            if (currentSong.Name != songName || MediaPlayer.State == MediaState.Stopped)
            {

                if (currentSong != null)
                {
                    MediaPlayer.Stop();
                }

                // On failure TryGetValue sets currentSong to null before the exception is thrown.
                if (!songs.TryGetValue(songName, out currentSong))
                {
                    throw new ArgumentException(string.Format("Song '{0}' not found", songName));
                }
                currentSong = songs[songName];

                isMusicPaused = false; // Reset the state every time one is played

                MediaPlayer.IsRepeating = loop;
                MediaPlayer.Play(currentSong);

                // A disabled component keeps the music paused, so a song started while disabled is
                // paused right away. OnEnabledChanged resumes it when the component is enabled
                // again.
                if (!Enabled)
                {
                    MediaPlayer.Pause();
                }
            }
        }

        /// <summary>
        /// Pauses the currenly playing song if there is one.
        /// Call <see cref="ResumeSong"/> to continue playback.
        /// </summary>
        public void PauseSong()
        {
            if ((currentSong != null) && !isMusicPaused)
            {
                // While the component is disabled, OnEnabledChanged has already paused
                // MediaPlayer, so only the flag changes here.
                if (Enabled)
                {
                    MediaPlayer.Pause();
                }
                isMusicPaused = true; // set to true even if media already paused because we need to know that the user
                                      // manually paused it.  If we don't, the game may attempt to re-play it after loosing
                                      // and regaining focus, which will crash the game because an audio device is already
                                      // playing the audio
            }
        }

        /// <summary>
        /// Resumes playback of a previously paused song.
        /// </summary>
        public void ResumeSong()
        {
            if ((currentSong != null) && isMusicPaused)
            {
                // While disabled, only the flag is cleared. Playback resumes when OnEnabledChanged
                // runs on re-enable.
                if (Enabled)
                {
                    MediaPlayer.Resume();
                }
                isMusicPaused = false; 
            }
        }

        public void StopSong()
        {
            if (currentSong != null && MediaPlayer.State != MediaState.Stopped)
            {
                MediaPlayer.Stop();
                isMusicPaused = false;
            }
        }

        /// <summary>
        /// Fades the song to a target volume.
        /// </summary>
        public void FadeSong(float targetVolume, TimeSpan duration)
        {
            // The fade starts from the current MediaPlayer volume. Update advances it only while a
            // song is playing and the music is not paused.
            if (duration <= TimeSpan.Zero)
                throw new ArgumentException("Duration must be a positive value");

            // Initialize the fade info
            fadeEffect = new MusicFadeEffect(MediaPlayer.Volume, targetVolume, duration);
            isFading = true;
        }

        /// <summary>
        /// Cancels a fade effect, optionally setting the volume to the target or source volume.
        /// </summary>
        public void CancelFade(FadeCancelOptions option)
        {
            if (isFading == true)
            {
                // Any other option leaves the volume wherever the fade last set it.
                switch (option)
                {
                    case FadeCancelOptions.Source: MediaPlayer.Volume = fadeEffect.SourceVolume; break;
                    case FadeCancelOptions.Target: MediaPlayer.Volume = fadeEffect.TargetVolume; break;
                }

                isFading = false;
            }
        }

        #endregion

        #region Sounds

        /// <summary>
        /// The cue is loaded even when no slot is free. The slot is filled only after Play returns,
        /// so a cue whose Play throws InstancePlayLimitException is returned without being tracked.
        /// </summary>
        public SoundCue PlaySound(string soundName, Vector3 emitterPos)
        {
            SoundCue sound = new SoundCue(soundName);
            sound.LoadSound(soundBank);
            try
            {
                int index = GetAvailableIndex();
                if (index >= 0)
                {
                    sound.Play(listener, emitterPos);
                    playingSounds[index] = sound;
                }
            }
            catch (InstancePlayLimitException)
            {
            }
            return sound;
        }

        /// <summary>
        /// Same as the positional overload, but the cue plays without 3D placement.
        /// </summary>
        public SoundCue PlaySound(string soundName)
        {
            SoundCue sound = new SoundCue(soundName);
            sound.LoadSound(soundBank);
            try
            {
                int index = GetAvailableIndex();
                if (index >= 0)
                {
                    sound.Play();
                    playingSounds[index] = sound;
                }
            }
            catch (InstancePlayLimitException)
            {
            }
            return sound;
        }

        /// <summary>
        /// Repositions an already playing cue relative to the shared listener.
        /// </summary>
        public void Apply3D(SoundCue cue, Vector3 emitterPos)
        {
            cue.Apply3D(listener, emitterPos);
        }

        public void StopSound(SoundCue cue)
        {
            if (!cue.IsStopped())
                cue.Stop();
        }

        /// <summary>
        /// Slots are not cleared here. Update frees them once each cue reports that it is not
        /// playing.
        /// </summary>
        public void StopAllSounds()
        {
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] != null)
                    playingSounds[i].Stop();
            }
        }

        #endregion

        /// <summary>
        /// Frees the slots of finished sounds first, then counts the slots still in use and writes
        /// that count to the debug output, then advances any music fade.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Clean up dead sounds
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] != null)
                {
                    if (!playingSounds[i].IsPlaying())
                    {
                        RemovePlayingSound(i);
                    }
                }
            }
            int amount = 0;
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] != null)
                    amount++;
            }
            System.Diagnostics.Debug.WriteLine(amount);
            // Perform a song fade if necessary
            if (isFading && !isMusicPaused)
            {
                // If the song stopped or was paused outside this class, the fade is dropped and
                // the volume stays at its last value. On the frame the fade ends, the clamped time
                // makes GetVolume return exactly the target.
                if (currentSong != null && MediaPlayer.State == MediaState.Playing)
                {
                    bool endFade = fadeEffect.Update(gameTime.ElapsedGameTime);
                    if (endFade == true)
                    {
                        isFading = false;
                    }

                    MediaPlayer.Volume = fadeEffect.GetVolume();
                }
                else
                    isFading = false;
            }


            base.Update(gameTime);
        }

        /// <summary>
        /// Always sets the volume of the XACT category named "Default".
        /// </summary>
        public void SoundVolumeAll(string catName, float volume)
        {
            engine.GetCategory("Default").SetVolume(volume);
        }

        /// <summary>
        /// Returns true if a sound is currently playing.
        /// </summary>
        public bool IsSoundPlaying(SoundCue cue)
        {
            if (cue != null)
                return cue.IsPlaying();
            return false;
        }

        /// <summary>
        /// Overrides the game component to play/pause the song.
        /// </summary>
        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            // Links the music to the component's Enabled state. A pause made through PauseSong
            // survives re-enabling because Resume is skipped while isMusicPaused is set.
            if (Enabled)
            {
                if (!isMusicPaused)
                {
                    MediaPlayer.Resume();
                }
            }
            else
            {
                MediaPlayer.Pause();
            }
            
            base.OnEnabledChanged(sender, args);
        }

        #region Utility functions

        /// <summary>
        /// Finds the next available (null) index in the array of playing sounds.
        /// </summary>
        int GetAvailableIndex()
        {
            // Scans the slots in order and returns the first free one, or -1 when all MaxSounds
            // slots are taken.
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] == null)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Removes a sound from the array of playing sounds.
        /// </summary>
        void RemovePlayingSound(int index)
        {
            playingSounds[index] = null;
        }

        #endregion
    }
}
