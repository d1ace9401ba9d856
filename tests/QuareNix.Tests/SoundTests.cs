/*
 * Checks how gc.Sounds fades MediaPlayer.Volume over fixed 100 ms updates, and that muted music
 * leaves the volume alone.
 */
using Microsoft.Xna.Framework.Media;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class SoundTests
    {
        [Fact]
        public void MusicFadesOverSixHundredMillisecondsOfUpdates()
        {
            GameController gc = TestGame.NewController();
            MediaPlayer.Volume = 0;
            gc.Sounds.FadeInMusic();
            TestGame.Frames(gc, 3, 100);
            // Half of 600 ms gives half volume, so the fade runs linearly from 0 to 1.
            Assert.Equal(0.5f, MediaPlayer.Volume, 0.01f);
            TestGame.Frames(gc, 3, 100);
            Assert.Equal(1f, MediaPlayer.Volume, 0.01f);

            MediaPlayer.Volume = 0.8f;
            gc.Sounds.FadeOutMusic();
            TestGame.Frames(gc, 6, 100);
            Assert.Equal(0f, MediaPlayer.Volume, 0.01f);
            gc.Sounds.FadeInMusic();
            TestGame.Frames(gc, 6, 100);
            // This fade in stops at 0.8, the volume the fade out started from.
            Assert.Equal(0.8f, MediaPlayer.Volume, 0.01f);
        }

        [Fact]
        public void MutedMusicIgnoresPlayAndFades()
        {
            GameController gc = TestGame.NewController();
            // The first option mutes music; while muted, PlayMusic and the fade out leave 0.3 in
            // place.
            gc.Sounds.SetSoundOptions(true, false);
            MediaPlayer.Volume = 0.3f;
            gc.Sounds.PlayMusic(0);
            gc.Sounds.FadeOutMusic();
            TestGame.Frames(gc, 6, 100);
            Assert.Equal(0.3f, MediaPlayer.Volume, 0.01f);

            gc.Sounds.SetSoundOptions(false, false);
            gc.Sounds.PlayMusic(0);
            Assert.Equal(1f, MediaPlayer.Volume, 0.01f);
            gc.Sounds.EndMusic();
            Assert.False(gc.Sounds.IsMusicPlaying());
        }
    }
}
