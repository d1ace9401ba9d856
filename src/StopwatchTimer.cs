using System;
using Microsoft.Xna.Framework;

namespace QuareNix
{
    /// <summary>
    /// Runs in two phases: _timer1 is the delay before starting, _timer2 the timed run that Delta
    /// reports on.
    /// </summary>
    public class StopwatchTimer
    {
        public event StopwatchExpiredHandler OnStopwatchExpired;

        public string Name { get; set; }

        public StopwatchTimer(string name)
        {
            Name = name;
            // Field initializers run before this body, so both timers already exist here.
            Reset();
        }

        public StopwatchTimer()
        {
            Name = "Unnamed";
            Reset();
        }

        private readonly Timer _timer1 = new Timer();
        private readonly Timer _timer2 = new Timer();

        public bool Expired
        {
            get { return _timer2.Expired; }
        }

        public bool Started
        {
            get { return _timer1.Expired; }
        }

        public void Reset()
        {
            _timer1.Reset();
            _timer2.Reset();
        }

        public void Update(GameTime time)
        {

            // Checking Running and Expired keeps the second phase from restarting on every later
            // frame.
            if (_timer1.Expired && !_timer2.Running && !_timer2.Expired)
            {
                _timer2.Start();
            }

            if (_timer2.Expired)
            {
                if (OnStopwatchExpired != null) { OnStopwatchExpired(this); }
                // After firing, the timer removes itself from the manager's list.
                TimerManager.Instance.Remove(this);
            }
        }

        public float Delta
        {
            get
            {
                // Delta is 0 before the start and 1 after expiry, e.g. Vector2Lerp from (0,0) to
                // (10,0) at 0.25 gives (2.5,0).
                if (_timer2.Running)
                {
                    return _timer2.Delta;
                }
                if (!Started)
                {
                    return 0;
                }
                if (Expired)
                {
                    return 1;
                }
                // Reached in the frame between the delay expiring and Update starting the second
                // phase.
                return 0;
            }
        }

        public float FloatSmoothStep(float start, float end)
        {
            var d = Delta;
            return MathHelper.SmoothStep(start,end,d);
        }

        public Vector2 Vector2SmoothStep(Vector2 start, Vector2 end)
        {
            var d = Delta;
            return Vector2.SmoothStep(start,end,d);
        }

        public Vector3 Vector3SmoothStep(Vector3 start, Vector3 end)
        {
            var d = Delta;
            return Vector3.SmoothStep(start, end, d);
        }

        public Vector2 Vector2Lerp(Vector2 start, Vector2 end)
        {
            var d = Delta;
            return Vector2.Lerp(start, end, d);
        }

        public Vector3 Vector3Lerp(Vector3 start, Vector3 end)
        {
            var d = Delta;
            return Vector3.Lerp(start, end, d);
        }

        public Vector4 Vector4Lerp(Vector4 start, Vector4 end)
        {
            var d = Delta;
            return Vector4.Lerp(start, end, d);
        }

        public float SecondsUntilExpire
        {
            get { return _timer2.SecondsUntilExpire; }
            set { _timer2.SecondsUntilExpire = value; }
        }

        public float SecondsUntilStart
        {
            get { return _timer1.SecondsUntilExpire; }
            set { _timer1.SecondsUntilExpire = value; }
        }

        public float MillisecondsUntilExpire
        {
            get { return _timer2.MillisecondsUntilExpire; }
            set { _timer2.MillisecondsUntilExpire = value; }
        }

        public float MillisecondsUntilStart
        {
            get { return _timer1.MillisecondsUntilExpire; }
            set { _timer1.MillisecondsUntilExpire = value; }
        }

        public void Start()
        {
            // Resetting the second phase first makes a restart run its full duration again.
            _timer2.Reset();
            _timer1.Start();

            //Make sure the manager knows about this timer.
            if (!TimerManager.Instance.StopwatchTimerList.Contains(this)) { TimerManager.Instance.Add(this); }
        }
    }
}
