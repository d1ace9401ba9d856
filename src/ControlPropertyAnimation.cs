using Microsoft.Xna.Framework;

namespace QuareNix
{
    /// <summary>
    /// Progress is CurrentPercentage of AnimationTime, counted once StartDelay has passed.
    /// CurrentValue is the share of TotalValueChange that applies at that point.
    /// </summary>
    public class ControlPropertyAnimation
    {
        public enum Targets
        {
            NONE, ALPHA, SCALE, ROTATION, XLOC, YLOC
        };
        public enum EasingTypes
        {
            /// <summary>
            /// CurrentValue handles only ALTERNATE; every other value gives the linear result.
            /// </summary>
            LINEAR, EXPLICIT, ALTERNATE, EASE_IN, EASE_OUT, EASE_BOTH, BOUNCE_IN, BOUNCE_OUT, BOUNCE_BOTH
        };

        public int StartDelay;            // time in ms until the animation begins
        public int AnimationTime;         // length in ms of animation
        public float TotalValueChange;    // amount the target property should be changed
        public bool Repeats;              // whether the animation will play more than once
        public bool BurnOnCompletion;     // whether the animation will remove itself when done

        public Targets TargetProperty;    // which property the animation will alter
        public EasingTypes EasingFunction;// easing function to use

        protected double CurrentTime;     // ticker for time, in ms
        protected float CurrentPercentage; // percentage complete

        public ControlPropertyAnimation(Targets targetProp, float totalVal, int aTime)
        {
            CurrentPercentage = 0;
            CurrentTime = 0;
            Repeats = false;
            BurnOnCompletion = false;

            StartDelay = 0;
            AnimationTime = aTime;
            TotalValueChange = totalVal;
            TargetProperty = targetProp;
            EasingFunction = EasingTypes.LINEAR;
        }

        public int TotalTime
        {
            get { return StartDelay + AnimationTime; }
        }

        /// <summary>
        /// A repeating animation stays active, and never done, for as long as it exists.
        /// </summary>
        public bool IsActive
        {
            get
            {
                if (CurrentTime >= TotalTime && !Repeats)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsDone
        {
            get
            {
                if (Repeats) // can't be done
                {
                    return false;
                }
                if (CurrentTime < TotalTime)
                {
                    return false;
                }
                return true;
            }
        }

        public float CurrentValue
        {
            get
            {
                float val = TotalValueChange * CurrentPercentage;
                switch (EasingFunction)
                {
                    // Rises to the full change at the halfway point, then falls back to zero. With
                    // TotalValueChange 10, 0.25 gives 5, 0.5 gives 10, 0.75 gives 5 and 1.0 gives
                    // 0.
                    case EasingTypes.ALTERNATE:
                        if (CurrentPercentage >= 0.5f)
                        {
                            val = TotalValueChange * (1 - (CurrentPercentage - 0.5f) * 2);
                        }
                        else
                        {
                            val *= 2;
                        }
                        break;
                }
                return val;
            }
        }

        public void Update(GameTime gt)
        {
            CurrentTime += gt.ElapsedGameTime.TotalMilliseconds;
            double relativeTime = CurrentTime - StartDelay;
            
            // During StartDelay the percentage keeps its previous value, which is 0 on a fresh
            // animation.
            if (relativeTime >= 0) // only does things if actually supposed to do something...
            {
                if (Repeats)
                {
                    // AnimationTime must be positive, since % by zero gives no number (NaN).
                    // Example: AnimationTime 1000, StartDelay 200,
                    // CurrentTime 2700 gives 2500 % 1000 = 500, which is 0.5.
                    relativeTime %= AnimationTime;
                }
                // Past its end an animation that does not repeat stays at its full change.
                CurrentPercentage = (float)System.Math.Min(relativeTime / AnimationTime, 1.0);
            }
        }
    }
}
