/*
 * A concrete Control with no behavior of its own, usable as a plain container.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace QuareNix
{
    public class Panel : Control
    {
        public Panel(Rectangle myArea, Control myParent)
            : base(myArea, myParent)
        {

        }
    }
}
