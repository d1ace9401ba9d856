/*
 * Moves a single object each update, with velocities measured per millisecond of game time, an
 * optional start delay, a lifetime countdown, rotation, scaling and a fade-out tied to the
 * remaining lifetime. CopyDataFromTemplate lets a prepared entity serve as a template for others.
 * Sprite derives from this class and runs this Update after its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class Entity
    {
        public int ID;

        public Vector2 Location;
        public Vector2 Velocity;
        public int Lifetime;
        public int Value;
        public bool Active;
        public Color Tint;
        public string Text;

        public float RotationVelocity;
        public float ScaleVelocity;
        public int FadeOutStart;
        public int StartDelay;
        public float StartScale;

        public float CurrentRotation;
        public float CurrentScale;
        public float CurrentAlpha;
        public int ImageIndex;
        public Vector2 Acceleration;

        public Entity(int id)
        {
            ID = id;
            Active = true;
            Lifetime = 0;
            Value = 0;
            Location = new Vector2(-100, -100);
            Velocity = new Vector2(0, 0);
            Acceleration = new Vector2(0, 0);
            Tint = Color.White;
            Text = string.Empty;
            RotationVelocity = 0;
            ScaleVelocity = 0;
            FadeOutStart = 0;
            StartDelay = 0;
            StartScale = 1.0f;

            CurrentRotation = 0;
            CurrentScale = 1.0f;
            CurrentAlpha = 1.0f;
            ImageIndex = 0;
        }

        /// <summary>
        /// Copies every field except ID and Active, so the copy keeps its own identity and active
        /// state.
        /// </summary>
        public void CopyDataFromTemplate(Entity t)
        {
            Lifetime = t.Lifetime;
            Value = t.Value;

            Location.X = t.Location.X;
            Location.Y = t.Location.Y;
            Velocity.X = t.Velocity.X;
            Velocity.Y = t.Velocity.Y;
            Acceleration.X = t.Acceleration.X;
            Acceleration.Y = t.Acceleration.Y;

            Tint = t.Tint;
            Text = t.Text;
            RotationVelocity = t.RotationVelocity;
            ScaleVelocity = t.ScaleVelocity;
            FadeOutStart = t.FadeOutStart;
            StartDelay = t.StartDelay;
            StartScale = t.StartScale;

            CurrentRotation = t.CurrentRotation;
            CurrentScale = t.CurrentScale;
            CurrentAlpha = t.CurrentAlpha;
            ImageIndex = t.ImageIndex;
        }

        public virtual void Update(GameTime gt)
        {
            // While the delay is positive nothing else happens; the update that brings it to zero
            // or below also returns, so motion starts on the next update.
            if (StartDelay > 0)
            {
                StartDelay -= (int)gt.ElapsedGameTime.TotalMilliseconds;
                return;
            }

            // Counts down only while positive, and can overshoot below zero by part of a frame.
            if (Lifetime > 0)
            {
                Lifetime -= (int)gt.ElapsedGameTime.TotalMilliseconds;
            }

            // Acceleration, per ms², is added before the position moves, so the new velocity
            // already applies this frame. Example: velocity 0.1, acceleration 0.001 and 16 ms give
            // velocity 0.116 and a move of 1.856.
            Velocity.X += Acceleration.X * (float)gt.ElapsedGameTime.TotalMilliseconds;
            Velocity.Y += Acceleration.Y * (float)gt.ElapsedGameTime.TotalMilliseconds;

            Location.X += (Velocity.X * (float)gt.ElapsedGameTime.TotalMilliseconds);
            Location.Y += (Velocity.Y * (float)gt.ElapsedGameTime.TotalMilliseconds);

            if (RotationVelocity != 0)
            {
                CurrentRotation = Utility.WrapAngle(CurrentRotation + (RotationVelocity * (float)gt.ElapsedGameTime.TotalMilliseconds));
            }

            if (ScaleVelocity != 0)
            {
                CurrentScale += ScaleVelocity * (float)gt.ElapsedGameTime.TotalMilliseconds;
            }

            // Alpha follows the remaining share of the fade period; example: FadeOutStart 500 and
            // Lifetime 250 give 0.5.
            if (Lifetime <= FadeOutStart)
            {
                CurrentAlpha = (float)Lifetime / FadeOutStart;
            }
        }
    }
}
