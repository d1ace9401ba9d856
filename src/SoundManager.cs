/*
 * Holds music and sound mute flags and fades the media player's music volume in or out over a
 * fixed 600 ms. FadeOutMusic and FadeInMusic only set the direction and restart the timer. Update
 * must be called each frame to move MediaPlayer.Volume along the fade, and it clears the state
 * when the timer runs out. PlaySound does nothing here, and PlayMusic only sets full volume when
 * music is not muted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace QuareNix
{
    public class SoundManager
    {

        // Manage Sound and Music

        protected enum FadeStates
        {
            NONE, FADE_IN, FADE_OUT
        }

        protected const int FADE_TIME = 600;

        protected int CurrentFadeTimer;
        protected FadeStates CurrentFadeState;
        protected float PreFadeVolume;

        public bool MuteMusic;
        public bool MuteSound;

        /// <summary>
        /// Setting PreFadeVolume to 1 means a fade-in with no earlier fade-out rises to full
        /// volume.
        /// </summary>
        public virtual void Initialize(ContentManager cm)
        {
            CurrentFadeState = FadeStates.NONE;
            PreFadeVolume = 1f;
            MuteMusic = false;
            MuteSound = false;
        }

        public virtual void SetSoundOptions(bool muteMusic, bool muteSound)
        {
            this.MuteMusic = muteMusic;
            this.MuteSound = muteSound;
        }

        /// <summary>
        /// Simply plays the specified sound
        /// </summary>
        /// <param name="which"></param>
        public virtual void PlaySound(int which)
        {

        }

        /// <summary>
        /// Simply plays the specified music
        /// </summary>
        /// <param name="which"></param>
        public virtual void PlayMusic(int which)
        {
            if (!MuteMusic)
            {
                MediaPlayer.Volume = 1f;
            }
        }

        /// <summary>
        /// Stops the current music
        /// </summary>
        public virtual void EndMusic()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Is the current music playing?
        /// </summary>
        /// <returns></returns>
        public bool IsMusicPlaying()
        {
            return MediaPlayer.State == MediaState.Playing;
        }

        /// <summary>
        /// Fade the music out
        /// </summary>
        public virtual void FadeOutMusic()
        {
            // A muted manager ignores fade requests, but a fade already under way still finishes
            // in Update.
            if (!MuteMusic)
            {
                // The volume is captured only when no fade is running. A second fade-out mid-fade
                // therefore keeps the volume from before the first one, not a partly lowered
                // value.
                if (CurrentFadeState == FadeStates.NONE)
                {
                    PreFadeVolume = MediaPlayer.Volume;
                }
                CurrentFadeState = FadeStates.FADE_OUT;
                CurrentFadeTimer = FADE_TIME;
            }
        }

        /// <summary>
        /// Fade the music in
        /// </summary>
        public virtual void FadeInMusic()
        {
            // Fade-in captures no volume and climbs back to the last saved PreFadeVolume.
            if (!MuteMusic)
            {
                CurrentFadeState = FadeStates.FADE_IN;
                CurrentFadeTimer = FADE_TIME;
            }
        }

        /// <summary>
        /// Update routine
        /// </summary>
        /// <param name="gt"></param>
        public virtual void Update(GameTime gt)
        {
            if (CurrentFadeState != FadeStates.NONE)
            {
                CurrentFadeTimer -= (int)gt.ElapsedGameTime.TotalMilliseconds;
                // Clamping makes the last step land exactly on 0 for a fade-out, or on
                // PreFadeVolume for a fade-in.
                if (CurrentFadeTimer < 0) 
                {
                    CurrentFadeTimer = 0;
                }
                // With PreFadeVolume 0.8 and 150 ms left, v = 150 / 600 * 0.8 = 0.2 while fading
                // out; a fade-in turns this into 0.8 - 0.2 = 0.6.
                float v = ((float)CurrentFadeTimer / FADE_TIME) * PreFadeVolume;
                if (CurrentFadeState == FadeStates.FADE_IN) 
                {
                    v = PreFadeVolume - v;
                }
                MediaPlayer.Volume = v;
                if (CurrentFadeTimer <= 0)
                {
                    CurrentFadeState = FadeStates.NONE;
                }
            }
        }
    }
}
