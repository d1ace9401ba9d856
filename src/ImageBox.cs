/*
 * Draws a region of a texture in a control's area with tint, fade, scale and rotation applied.
 * Draw rebuilds the destination rectangle from the control's current position and size each frame,
 * shrinks or grows it about its centre, and then draws a plain or rotated sprite before the base
 * drawing runs. While Image is null, nothing of its own is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class ImageBox : Control
    {
        public Texture2D Image;
        public Rectangle Source;
        protected Vector2 RotationPoint;
        protected Rectangle DrawLocation;
        protected Color DrawColor;

        public ImageBox(Rectangle loc, Control p)
            : base(loc, p)
        {
            DrawLocation = new Rectangle(this.Left, this.Top, loc.Width, loc.Height);
            // Replaced at each rotated draw by the centre of Source, since the origin is in source
            // pixels.
            RotationPoint = new Vector2(loc.Width/2,loc.Height/2);
        }

        public override void Draw(SpriteBatch sb)
        {
            if (Image != null)
            {
                DrawLocation.X = this.Left;
                DrawLocation.Y = this.Top;
                DrawLocation.Width = this.RelativePosition.Width;
                DrawLocation.Height = this.RelativePosition.Height;
                DrawColor = Utility.GetTintedColor(this.RelativeTint, this.Tint);
                // Below full opacity the combined relative tint is dropped and the control's own
                // Tint is scaled by Alpha instead.
                if (Alpha < 1.0f)
                {
                    DrawColor = this.Tint * Alpha;
                }
                // A width of 100 at Scale 0.5 becomes 50, and X moves right by (100 - 50) / 2 =
                // 25, so the image stays centred in its slot.
                if (Scale != 1.0f)
                {
                    DrawLocation.Width = (int)(this.RelativePosition.Width * Scale);
                    DrawLocation.Height = (int)(this.RelativePosition.Height * Scale);
                    DrawLocation.X += (this.RelativePosition.Width - DrawLocation.Width) / 2;
                    DrawLocation.Y += (this.RelativePosition.Height - DrawLocation.Height) / 2;
                }
                if (this.Rotation == 0.0f)
                {
                    sb.Draw(Image, DrawLocation, Source, DrawColor);
                }
                else {
                    // The rotated overload puts the origin at the rectangle's position, so the
                    // position moves to the centre of the scaled box to rotate it in place.
                    DrawLocation.X += (DrawLocation.Width / 2);
                    DrawLocation.Y += (DrawLocation.Height / 2);
                    RotationPoint.X = Source.Width / 2f;
                    RotationPoint.Y = Source.Height / 2f;
                    sb.Draw(Image, DrawLocation, Source, DrawColor, this.Rotation, RotationPoint, SpriteEffects.None, 0.0f);
                }
            }
            base.Draw(sb);
        }
    }
}
