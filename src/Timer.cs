using System;

namespace QuareNix
{
    /// <summary>
    /// Counts game time from Start up to its length. Time passes only through TimerManager.Update,
    /// never from the wall clock.
    /// </summary>
    public class Timer
    {
        private float length;
        private float elapsed;
        private bool started;

        /// <summary>
        /// The time left before it expires; set before Start, it is the timer's length.
        /// </summary>
        public float MillisecondsUntilExpire
        {
            get { return Math.Max(0, length - elapsed); }
            set { length = elapsed + value; }
        }

        public float SecondsUntilExpire
        {
            get { return MillisecondsUntilExpire / 1000f; }
            set { MillisecondsUntilExpire = value * 1000f; }
        }

        public bool Expired
        {
            get { return started && elapsed >= length; }
        }

        public bool Running
        {
            get { return started && !Expired; }
        }

        /// <summary>
        /// The share of its length that has passed, 0 to 1.
        /// </summary>
        public float Delta
        {
            get { return Running ? elapsed / length : (Expired ? 1 : 0); }
        }

        public void Start()
        {
            elapsed = 0;
            started = true;
            TimerManager.Instance.Track(this);
        }

        /// <summary>
        /// Stops it and clears the time counted; the length stays.
        /// </summary>
        public void Reset()
        {
            elapsed = 0;
            started = false;
        }

        internal void Advance(float milliseconds)
        {
            elapsed += milliseconds;
        }
    }
}
