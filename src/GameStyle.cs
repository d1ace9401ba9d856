/*
 * Holds the three fonts and the window-trim texture that Scene reads through the controller's
 * Style; subclasses fill them by overriding LoadContent, which does nothing here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuareNix
{
    public abstract class GameStyle
    {
        public SpriteFont MainFont;
        public SpriteFont SmallFont;
        public SpriteFont LargeFont;
        public Texture2D WindowTrim;

        public GameStyle()
        {
        }

        public virtual void LoadContent(ContentManager content)
        {
        }
    }
}
