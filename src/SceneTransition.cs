/*
 * Base for transitions that GameController updates each frame and draws over, or in place of, the
 * scene until IsDone turns true.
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
    public abstract class SceneTransition
    {
		protected Texture2D SceneImage;
		protected bool blnDone;

		protected Rectangle SceneBounds;

		public SceneTransition(Texture2D img)
		{
			SceneImage = img;
			// The bounds span the whole image from the origin; a null image throws here.
			SceneBounds = new Rectangle(0, 0, img.Width, img.Height);

			blnDone = false;
		}

		public bool IsDone
		{
			get
			{
				return blnDone;
			}
		}

		public virtual bool AllowDrawBehind
		{
			get
			{
				return false;
			}
		}

		public abstract void Update(GameTime gt);

		public abstract void Draw(SpriteBatch sb);
    }
}
