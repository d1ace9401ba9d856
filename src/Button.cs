/*
 * Implements a clickable control that draws an optional normal or pressed image with centered text
 * on top. A left press sets the pressed flag, a left release while pressed raises MouseClick, and
 * moving the pointer outside RelativePosition cancels the press so a later release does nothing.
 * Setting Text or Font re-measures the text, and Draw uses those cached sizes to center it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class Button : Control
    {
        public delegate void MouseEventHandler(Control obj, ControlMouseEventArgs e);
        public event MouseEventHandler MouseClick;

        public Color TextColor = Color.White;

        public Texture2D ButtonImage, ButtonPressedImage;
        public Rectangle ButtonSourceLocation, ButtonPressedSourceLocation;

        /// <summary>
        /// Set by a left press and cleared by a left release or by moving outside RelativePosition;
        /// Draw uses it to pick the pressed image.
        /// </summary>
        protected bool _IsDepressed = false;
        protected Vector2 _TextLoc = new Vector2(0, 0);
        protected Rectangle _DrawLoc;
        protected String _Text = "";
        protected SpriteFont _Font = null;
        protected int _TextWidth = 0;
        protected int _TextHeight = 0;

        public Button(Rectangle loc, Control p) : base(loc, p)  { }

        /// <summary>
        /// Caches the text size that Draw uses for centering; with no font it falls back to the
        /// control size less Padding, though Draw then skips the text.
        /// </summary>
        private void SetTextMeasurements()
        {
            _TextWidth = (this.Font != null) ? (int)this.Font.MeasureString(_Text).X : this.RelativePosition.Width - Padding;
            _TextHeight = (this.Font != null) ? (int)this.Font.MeasureString(_Text).Y : this.RelativePosition.Height - Padding;
        }

        public String Text
        {
            get { return _Text; }
            // The setter re-measures, so writing _Text directly would leave stale sizes for Draw.
            set { _Text = value; SetTextMeasurements(); }
        }

        public SpriteFont Font
        {
            get { return _Font; }
            set { _Font = value; SetTextMeasurements(); }
        }

        public override void MouseButtonDown(int x, int y, bool leftButton, bool rightButton)
        {
            if (leftButton) { _IsDepressed = true; }

            base.MouseButtonDown(x, y, leftButton, rightButton);
        }
        public override void MouseButtonUp(int x, int y, bool leftButton, bool rightButton)
        {
            // MouseClick fires only if a left press began on this button and was not cancelled by
            // moving out; the flag is cleared only when the release reports the left button.
            if (_IsDepressed) 
            {
                if (leftButton)
                {
                    if (MouseClick != null) 
                    {
                        ControlMouseEventArgs e = new ControlMouseEventArgs();
                        e.X = x;
                        e.Y = y;
                        e.LeftMouseButton = leftButton;
                        e.RightMouseButton = rightButton;

                        MouseClick(this, e); 
                    }
                    _IsDepressed = false;
                }
            }

            base.MouseButtonUp(x, y, leftButton, rightButton);
        }
        public override void MouseMoved(int x, int y)
        {
            if (!this.RelativePosition.Contains(x, y)) { _IsDepressed = false; }
            base.MouseMoved(x, y);
        }

        public override void Draw(SpriteBatch sb)
        {
            // _DrawLoc is rebuilt every frame from Left, Top and the control's size, so the source
            // region is stretched to fill the whole control.
            _DrawLoc.X = Left;
            _DrawLoc.Y = Top;
            _DrawLoc.Width = this.RelativePosition.Width;
            _DrawLoc.Height = this.RelativePosition.Height;

            if (ButtonImage != null)
            {
                // Without a pressed image, the normal image is drawn even while the button is
                // depressed.
                if (_IsDepressed && ButtonPressedImage != null)
                {
                    sb.Draw(ButtonPressedImage, _DrawLoc, ButtonPressedSourceLocation, Tint);
                }
                else
                {
                    sb.Draw(ButtonImage, _DrawLoc, ButtonSourceLocation, Tint);
                }
            }

            if (!String.IsNullOrEmpty(Text) && Font != null)
            {
                // Centers the text by halving the leftover space with integer division: with width
                // 101 and text width 40, X is Left + 30.
                _TextLoc.X = Left + (this.RelativePosition.Width - _TextWidth)/2;
                _TextLoc.Y = Top + (this.RelativePosition.Height - _TextHeight)/2;

                sb.DrawString(Font, Text, _TextLoc, TextColor);
            }

            // Drawn last, so anything Control.Draw renders is layered over the image and text.
            base.Draw(sb);

        }
    }


}
