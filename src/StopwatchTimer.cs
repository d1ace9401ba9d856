/*
 * Provides a delayed countdown whose progress drives interpolation helpers. Start resets the run
 * phase, starts the delay and registers the instance with TimerManager. Each Update then starts
 * the run once the delay has expired, and after the run expires it raises OnStopwatchExpired and
 * unregisters itself. Delta turns the current phase into a 0 to 1 amount that the SmoothStep and
 * Lerp methods use.
 */
using System;
using Microsoft.Xna.Framework;

namespace QuareNix
{
    /// <summary>
    /// Runs in two phases: _startDelayTimer is the delay before starting, _runTimer the timed run
    /// that Delta reports on.
    /// </summary>
    public class StopwatchTimer
    {
        public event StopwatchExpiredHandler OnStopwatchExpired;

        public string Name { get; set; }

        /// <summary>
        /// Field initializers create both timers before this body runs, so Reset has timers to act
        /// on.
        /// </summary>
        public StopwatchTimer(string name)
        {
            Name = name;
            Reset();
        }

        public StopwatchTimer()
        {
            Name = "Unnamed";
            Reset();
        }

        private readonly Timer _startDelayTimer = new Timer();
        private readonly Timer _runTimer = new Timer();

        public bool Expired
        {
            get { return _runTimer.Expired; }
        }

        public bool Started
        {
            get { return _startDelayTimer.Expired; }
        }

        public void Reset()
        {
            _startDelayTimer.Reset();
            _runTimer.Reset();
        }

        public void Update(GameTime time)
        {

            // Starts the run once, on the first Update after the delay expires; the Running and
            // Expired checks prevent a restart while the run is going or after it has finished.
            if (_startDelayTimer.Expired && !_runTimer.Running && !_runTimer.Expired)
            {
                _runTimer.Start();
            }

            // Fires on every Update that sees an expired run, then asks TimerManager to drop this
            // instance.
            if (_runTimer.Expired)
            {
                if (OnStopwatchExpired != null) { OnStopwatchExpired(this); }
                TimerManager.Instance.Remove(this);
            }
        }

        public float Delta
        {
            get
            {
                // Delta is 0 before the delay ends and also in the gap after the delay ends but
                // before the next Update starts the run; it is 1 once the run has expired.
                if (_runTimer.Running)
                {
                    return _runTimer.Delta;
                }
                if (!Started)
                {
                    return 0;
                }
                if (Expired)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Every helper uses the current Delta, so results stay at start until the run begins and
        /// at end after it expires.
        /// </summary>
        public float FloatSmoothStep(float start, float end)
        {
            return MathHelper.SmoothStep(start, end, Delta);
        }

        public Vector2 Vector2SmoothStep(Vector2 start, Vector2 end)
        {
            return Vector2.SmoothStep(start, end, Delta);
        }

        public Vector3 Vector3SmoothStep(Vector3 start, Vector3 end)
        {
            return Vector3.SmoothStep(start, end, Delta);
        }

        public Vector2 Vector2Lerp(Vector2 start, Vector2 end)
        {
            return Vector2.Lerp(start, end, Delta);
        }

        public Vector3 Vector3Lerp(Vector3 start, Vector3 end)
        {
            return Vector3.Lerp(start, end, Delta);
        }

        public Vector4 Vector4Lerp(Vector4 start, Vector4 end)
        {
            return Vector4.Lerp(start, end, Delta);
        }

        /// <summary>
        /// The seconds and milliseconds ...UntilExpire properties both read and write _runTimer,
        /// and the ...UntilStart pair reads and writes _startDelayTimer.
        /// </summary>
        public float SecondsUntilExpire
        {
            get { return _runTimer.SecondsUntilExpire; }
            set { _runTimer.SecondsUntilExpire = value; }
        }

        public float SecondsUntilStart
        {
            get { return _startDelayTimer.SecondsUntilExpire; }
            set { _startDelayTimer.SecondsUntilExpire = value; }
        }

        public float MillisecondsUntilExpire
        {
            get { return _runTimer.MillisecondsUntilExpire; }
            set { _runTimer.MillisecondsUntilExpire = value; }
        }

        public float MillisecondsUntilStart
        {
            get { return _startDelayTimer.MillisecondsUntilExpire; }
            set { _startDelayTimer.MillisecondsUntilExpire = value; }
        }

        public void Start()
        {
            // Resetting the run first lets Start restart a finished stopwatch, since Update only
            // starts a run that is neither running nor expired.
            _runTimer.Reset();
            _startDelayTimer.Start();

            //Make sure the manager knows about this timer.
            if (!TimerManager.Instance.StopwatchTimerList.Contains(this)) { TimerManager.Instance.Add(this); }
        }
    }
}
