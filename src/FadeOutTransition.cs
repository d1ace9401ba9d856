/*
 * Fades a scene image out over a given number of milliseconds while the scene behind it keeps
 * drawing. Update counts down the remaining time and sets the done flag at zero, and Draw turns
 * the remaining fraction into a faded white tint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class FadeOutTransition : SceneTransition
    {
        private int FadeCounter;
        private float TotalFadeTime;

        public FadeOutTransition(Texture2D img, int fadeCount, GraphicsDevice gd) : base(img)
        {
            this.TotalFadeTime = fadeCount;
            this.FadeCounter = fadeCount;
        }

        public override bool AllowDrawBehind
        {
            get { return true; }
        }

        public override void Update(GameTime gt)
        {
            FadeCounter -= (int)gt.ElapsedGameTime.TotalMilliseconds;
            if (FadeCounter <= 0)
            {
                blnDone = true;
                FadeCounter = 0;
            }
        }

        public override void Draw(SpriteBatch sb)
        {
            // With fadeCount 500, after 100 ms the ratio is 400 / 500 = 0.8, and it falls to 0
            // once the counter is clamped.
            Color c = Utility.GetFadedColor(Color.White, FadeCounter / TotalFadeTime);
            sb.Draw(SceneImage, SceneBounds, c);
        }

    }
}
