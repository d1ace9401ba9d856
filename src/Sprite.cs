/*
 * Sprite draws one cell of a sheet whose columns are animation frames and whose rows are
 * animations. It advances frames on a millisecond timer, runs timed scale and fade effects on its
 * own Scale and Alpha, and then applies the Entity motion. RotateSprite draws the same cell
 * rotated about its center, using an angle set only through SetRotation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class Sprite : Entity
    {
        protected Texture2D ImageSheet;
        protected int Width;
        protected int Height;
        protected int NumFrames;
        protected int NumAnimations;

        protected Rectangle dest;
        protected Rectangle src;

        protected int FrameX;
        protected int FrameY;

        protected int CurrentCount;
        protected int FrameTime;

        public float Scale;
        public float Alpha;

        protected bool looping;
        protected bool animating;

        protected BoundingSphere collisionBounds;

        // scale/fade animation
        protected float ScalePerTick;
        protected int ScaleAnimationCounter;

        protected float FadePerTick;
        protected int FadeAnimationCounter;

        public Sprite(int id, int w, int h, Texture2D img)
            : base(id)
        {
            Width = w;
            Height = h;
            ImageSheet = img;
            // Integer division: a 200-pixel-wide sheet with 64-pixel frames gives 3 frames, and
            // the leftover pixels go unused.
            NumFrames = img.Width / Width;
            NumAnimations = img.Height / Height;
            src = new Rectangle(0, 0, Width, Height);
            dest = new Rectangle(0, 0, Width, Height);

            // The default collision radius is half the frame height.
            collisionBounds = new BoundingSphere(new Vector3(0, 0, 0), (Height / 2.0f));

            Scale = 1.0f;
            Alpha = 1.0f;

            animating = false;
        }

        public void SetBoundingRadius(float r)
        {
            collisionBounds.Radius = r;
        }

        public virtual BoundingSphere Bounds
        {
            get
            {
                // The center follows the middle of the frame at the current location, and Z stays
                // 0; the field is updated and its value returned.
                collisionBounds.Center.X = Location.X + (Width / 2.0f);
                collisionBounds.Center.Y = Location.Y + (Height / 2.0f);
                return collisionBounds;
            }
        }

        public void StartAnimation(int which, int dt, bool loop)
        {
            // Rows at or beyond NumAnimations are ignored. Calling again for the row already
            // running does nothing, so this can be called every update without restarting the
            // animation.
            if (which < NumAnimations)
            {
                if ((!animating) || (FrameY != which))
                {
                    animating = true;
                    FrameY = which;
                    FrameTime = dt;
                    FrameX = 0;
                    looping = loop;
                    // The first frame change happens dt ms after the start.
                    CurrentCount = dt;
                }
            }
        }

        public void SetImageSheet(Texture2D img)
        {
            ImageSheet = img;
        }

        public void SetFrame(int x, int y)
        {
            FrameX = x;
            FrameY = y;
        }

        public void StopAnimation()
        {
            animating = false;
            FrameX = 0;
            FrameY = 0;
        }

        public void AddScaleAnimation(float scalePerTick, int totalTicks)
        {
            ScalePerTick = scalePerTick;
            ScaleAnimationCounter = totalTicks;
        }

        public void AddFadeout(int totalTicks)
        {
            // Alpha drops by 1/totalTicks per ms, so starting from 1.0 it reaches 0 after
            // totalTicks ms; for example, 500 gives 0.002 per ms and 0.5 after 250 ms.
            FadePerTick = 1.0f / totalTicks;
            FadeAnimationCounter = totalTicks;
        }

        public override void Update(GameTime gt)
        {
            if (animating)
            {
                CurrentCount -= (int)gt.ElapsedGameTime.TotalMilliseconds;
                // At most one frame advance happens per update, even when the elapsed time exceeds
                // FrameTime.
                if (CurrentCount <= 0)
                {
                    FrameX += 1;
                    CurrentCount = FrameTime;
                    if (FrameX >= NumFrames)
                    {
                        if (looping)
                        {
                            FrameX = 0;
                        }
                        else
                        {
                            // A non-looping animation ends by resetting to frame (0, 0), the row
                            // included.
                            StopAnimation();
                        }
                    }
                }
            }

            // Both counters are in milliseconds; Scale grows by ScalePerTick per ms and snaps back
            // to 1.0 when the time runs out.
            if (ScaleAnimationCounter > 0)
            {
                ScaleAnimationCounter -= (int)gt.ElapsedGameTime.TotalMilliseconds;
                if (ScaleAnimationCounter <= 0)
                {
                    Scale = 1.0f;
                }
                else
                {
                    Scale += ScalePerTick * (float)gt.ElapsedGameTime.TotalMilliseconds;
                }
            }

            if (FadeAnimationCounter > 0)
            {
                FadeAnimationCounter -= (int)gt.ElapsedGameTime.TotalMilliseconds;
                if (FadeAnimationCounter <= 0)
                {
                    // The fade always ends at exactly 0.
                    Alpha = 0;
                }
                else
                {
                    Alpha -= FadePerTick * (float)gt.ElapsedGameTime.TotalMilliseconds;
                }
            }

            // base
            base.Update(gt);
        }

        public virtual void Draw(SpriteBatch sb)
        {
            // Uses Sprite's own Scale and Alpha, not Entity's CurrentScale and CurrentAlpha.
            Color c = Tint;

            dest.X = (int)Location.X;
            dest.Y = (int)Location.Y;
            dest.Width = Width;
            dest.Height = Height;
            src.X = FrameX * Width;
            src.Y = FrameY * Height;

            if (Scale != 1.0f)
            {
                dest.Width = (int)(Width * Scale);
                dest.Height = (int)(Height * Scale);
                // Keeps the scaled image centered on the unscaled one: width 64 at scale 0.5 gives
                // 32, shifted right by 16.
                dest.X += (Width - dest.Width) / 2;
                dest.Y += (Height - dest.Height) / 2;
            }
            if (Alpha != 1.0f)
            {
                // Multiplying a Color by a float scales all four channels.
                c = Tint * Alpha;
            }
            sb.Draw(
                ImageSheet, dest,
                src,
                c);
        }
    }

    public class RotateSprite : Sprite
    {
        /// <summary>
        /// Hides Entity.CurrentRotation, so the RotationVelocity updates made in Entity.Update do
        /// not change the angle drawn here; only SetRotation does.
        /// </summary>
        private float CurrentRotation;
        private Vector2 RotationPoint;

        public RotateSprite(int id, int w, int h, Texture2D img)
            : base(id, w, h, img)
        {
            // The origin is the frame center.
            RotationPoint = new Vector2(Width / 2.0f, Height / 2.0f);
            CurrentRotation = 0;
        }

        public void SetRotation(float r)
        {
            CurrentRotation = r;
        }

        public override void Draw(SpriteBatch sb)
        {
            // SpriteBatch places the origin at dest's position, so adding the origin keeps the
            // unrotated image's top-left at Location. dest keeps whatever size it last held, and
            // the draw uses white, ignoring Tint, Scale and Alpha.
            dest.X = (int)Location.X + (int)RotationPoint.X;
            dest.Y = (int)Location.Y + (int)RotationPoint.Y;
            src.X = FrameX * Width;
            src.Y = FrameY * Height;
            sb.Draw(
                ImageSheet, dest,
                src,
                Color.White,
                CurrentRotation,
                RotationPoint,
                SpriteEffects.None,
                0.0f
             );
        }
    }
}
