/*
 * Produces a random pixel offset that changes at random intervals for a set number of steps and
 * then returns to zero. StartShake stores the settings and picks the first offset. Update counts
 * the interval down and picks a new offset each time it runs out. X and Y add the offset to the
 * base position given at construction, and IsIdle is true until a shake starts and again once it
 * ends.
 */
using System;
using Microsoft.Xna.Framework;

namespace QuareNix
{
    public class ScreenShake
    {

        private Random rnd;
        private bool IsDone;
        private int currentTime;
        private float shakeVariance;
        private int baseTiming;
        private float timeVariance;
        private int shakeCount;

        private int currentX;
        private int currentY;
        private int numShakes;
        private int BaseX;
        private int BaseY;

        /// <summary>
        /// Starts idle, so Update does nothing until StartShake is called.
        /// </summary>
        public ScreenShake(int x, int y)
        {
            rnd = new Random();
            IsDone = true;
            BaseX = x;
            BaseY = y;
        }

        /// <summary>
        /// Does a simple screen shake
        /// </summary>
        /// <param name="shakeVar">Shake Amount</param>
        /// <param name="time">Time Between Shakes in Milliseconds</param>
        /// <param name="timeVar">Variance in Time Between Shakes in Milliseconds</param>
        /// <param name="n">Number of Shakes</param>
        public void StartShake(int shakeVar, int time, int timeVar, int n)
        {
            this.shakeVariance = shakeVar;
            this.baseTiming = time;
            this.timeVariance = timeVar;
            this.shakeCount = n;
            // The counter is cleared after this first call, so after the next call numShakes is 1
            // and the offset shown is the first shake.
            this.NextShake();
            this.currentX = 0;
            this.currentY = 0;
            this.numShakes = 0;
            IsDone = false;
            // The first shake is a simulated time out
            this.NextShake();

        }

        public int X
        {
            get { return BaseX + currentX; }
        }

        public int Y
        {
            get { return BaseY + currentY; }
        }

        public int RawX
        {
            get { return currentX; }
        }

        public int RawY
        {
            get { return currentY; }
        }

        public bool IsIdle
        {
            get { return IsDone; }
        }

        /// <summary>
        /// Get Next Shake Parameters for the new Shake
        /// </summary>
        private void NextShake()
        {
            this.currentX = (int)(shakeVariance * rnd.NextDouble() - (int)shakeVariance / 2);
            // With shakeVar 10, Y takes (int)(10 * r) in 0..9 minus 5, which gives -5..4.
            this.currentY = (int)(shakeVariance * rnd.NextDouble()) - (int)shakeVariance / 2;
            // With time 50 and timeVar 20, the next change comes after 50 to 69 ms.
            this.currentTime = baseTiming + (int)(timeVariance * rnd.NextDouble());
            this.numShakes += 1;
        }

        /// <summary>
        /// Change the Shake
        /// </summary>
        /// <param name="gt">Game Clock</param>
        public void Update(GameTime gt)
        {
            if (!IsDone)
            {
                currentTime -= (int)gt.ElapsedGameTime.TotalMilliseconds;
                if (currentTime <= 0)
                {
                    NextShake();
                    // With n = 3 the shake shows two offsets. It ends on the second timeout, when
                    // the count reaches 3 and the offset is zeroed.
                    if (numShakes >= shakeCount)
                    {
                        currentX = 0;
                        currentY = 0;
                        IsDone = true;
                    }
                }
            }
        }


    }
}
