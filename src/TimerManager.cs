using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace QuareNix
{
    /// <summary>
    /// The one manager that advances started timers by game time and updates the stopwatches;
    /// GameController.Update drives it each frame.
    /// </summary>
    public class TimerManager
    {
        private static TimerManager instance;

        public static TimerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TimerManager();
                }
                return instance;
            }
        }

        public List<StopwatchTimer> StopwatchTimerList = new List<StopwatchTimer>();
        private List<Timer> runningTimers = new List<Timer>();

        public void Add(StopwatchTimer timer)
        {
            StopwatchTimerList.Add(timer);
        }

        public void Remove(StopwatchTimer timer)
        {
            StopwatchTimerList.Remove(timer);
        }

        internal void Track(Timer timer)
        {
            if (!runningTimers.Contains(timer))
            {
                runningTimers.Add(timer);
            }
        }

        public void Update(GameTime gt)
        {
            // A timer that is reset or expired no longer counts, so it is dropped until its next
            // Start.
            for (int i = runningTimers.Count - 1; i >= 0; i--)
            {
                if (runningTimers[i].Running)
                {
                    runningTimers[i].Advance((float)gt.ElapsedGameTime.TotalMilliseconds);
                }
                if (!runningTimers[i].Running)
                {
                    runningTimers.RemoveAt(i);
                }
            }

            // A stopwatch removes itself when it expires, so the loop walks a copy.
            foreach (StopwatchTimer sw in StopwatchTimerList.ToArray())
            {
                sw.Update(gt);
            }
        }
    }
}
