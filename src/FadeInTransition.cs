/*
 * Fades a scene image in over a given number of milliseconds. Update counts FadeCounter down and
 * marks the transition done at zero, and Draw passes the elapsed fraction, rising from 0 to 1, to
 * Utility.GetFadedColor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuareNix
{
    public class FadeInTransition : SceneTransition
    {
        /// <summary>
        /// Milliseconds remaining; starts at fadeCount and is clamped to 0 once finished.
        /// </summary>
        private int FadeCounter = 0;
        private float TotalFadeTime = 0;

        public FadeInTransition(Texture2D img, int fadeCount, GraphicsDevice gd)
            : base(img) 
        {
            TotalFadeTime = fadeCount;
            FadeCounter = fadeCount;
        }

        public override bool AllowDrawBehind
        {
            get
            {
                return true;
            }
        }

        public override void Update(GameTime gt)
        {
            // Elapsed time is truncated to whole milliseconds each frame, so a 16.7 ms frame
            // counts as 16.
            FadeCounter -= (int)gt.ElapsedGameTime.TotalMilliseconds;
            if (FadeCounter <= 0)
            {
                blnDone = true;
                FadeCounter = 0;
            }
        }
        public override void Draw(SpriteBatch sb)
        {
            // Float division of elapsed over total: with fadeCount 500 and 200 ms gone, (500 -
            // 300) / 500 = 0.4.
            Color c = Utility.GetFadedColor(Color.White, (TotalFadeTime - FadeCounter) / (TotalFadeTime));
            sb.Draw(SceneImage, SceneBounds, c);
        }

    }
}
