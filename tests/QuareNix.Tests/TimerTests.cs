/*
 * Drives a stopwatch timer through the game controller's frame loop. It checks the start delay,
 * the progress value and interpolation, a single expiry event, and removal from the shared timer
 * manager after expiry.
 */
using Microsoft.Xna.Framework;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class TimerTests
    {
        [Fact]
        public void StopwatchRunsOnGameTimeAndLeavesTheManagerWhenExpired()
        {
            GameController gc = TestGame.NewController();
            StopwatchTimer sw = new StopwatchTimer("test");
            sw.SecondsUntilStart = 0.5f;
            sw.SecondsUntilExpire = 1;
            int expiries = 0;
            sw.OnStopwatchExpired += t => expiries++;
            sw.Start();

            // Taking each step as 100 ms, four steps give 0.4 s, short of the 0.5 s start delay,
            // and the fifth reaches it.
            TestGame.Frames(gc, 4, 100);
            Assert.False(sw.Started);
            TestGame.Frames(gc, 1, 100);
            Assert.True(sw.Started);
            TestGame.Frames(gc, 5, 100);
            // Five more steps run half of the one-second expiry, so Delta is about 0.5 and lerping
            // x from 0 to 10 gives about 5.
            Assert.Equal(0.5f, sw.Delta, 0.1f);
            Assert.Equal(5f, sw.Vector2Lerp(Vector2.Zero, new Vector2(10, 0)).X, 1f);
            TestGame.Frames(gc, 4, 100);
            Assert.Equal(0, expiries);
            TestGame.Frames(gc, 1, 100);
            Assert.Equal(1, expiries);
            Assert.True(sw.Expired);
            Assert.DoesNotContain(sw, TimerManager.Instance.StopwatchTimerList);
            // Once expired and removed from the manager, further frames raise no second expiry.
            TestGame.Frames(gc, 3, 100);
            Assert.Equal(1, expiries);
        }
    }
}
