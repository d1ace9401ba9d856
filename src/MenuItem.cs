/*
 * Builds a menu row from a main text label with an optional icon, which fills the row and centres
 * its text vertically, plus extra text columns packed against the row's right edge. Colour set
 * through TextColor is remembered, so a temporary highlight can be undone with ResetColor. Marking
 * the row unselectable greys the label's tint.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class MenuItem : Control
    {
        // Instance variables
        private TextBoxWithIcon objText;
        private List<TextBox> objSubitems;
        private bool blnIsSelectable;

        // We need this so we can "restore" the main color if we highlight the item via search feedback
        private Color mainColor;

        // Constructor
        public MenuItem(SpriteFont sf, Rectangle loc, Control p)
            : this(loc, p)
        {
            // The chained constructor has already created the label, so the font can be set on it
            // here.
            objText.Font = sf;
        }

        public MenuItem(Rectangle loc, Control p) : base(loc, p)
        {
            this.objText = new TextBoxWithIcon(new Rectangle(0, 0, loc.Width, loc.Height), this);
            this.objText.Text = string.Empty;
            this.objText.IsVisible = true;
            this.objText.Valign = TextBox.ValignStyles.CENTER;
            this.blnIsSelectable = true;
            this.objSubitems = new List<TextBox>();
            this.mainColor = Color.White;
            
        }

        public void AddIcon(Texture2D img, Rectangle src)
        {
            this.objText.Image = img;
            this.objText.ImageSource = src;
        }

        public void AddSubItem(string value, int width, TextBox.AlignStyles horiz, TextBox.ValignStyles vert)
        {
            AddSubItem(value, width, horiz, vert, Color.White);
        }

        public void AddSubItem(string value, int width, TextBox.AlignStyles horiz, TextBox.ValignStyles vert, Color c)
        {
            // Each new column spans the row's full height and ends at its right edge. For example,
            // in a 300-wide row, a 50-wide column sits at X 250. Adding an 80-wide column then
            // places the new one at 220 and shifts the first to 170.
            Rectangle loc = new Rectangle(this.RelativePosition.Width - width, 0, width, this.RelativePosition.Height);

            // Since we're adding an item to the left, need to move all of
            // the previous items over the other direction.
            foreach (TextBox item in this.objSubitems)
            {
                item.RelativePosition.X -= width;
            }
            TextBox toadd = new TextBox(loc, this);
            toadd.Align = horiz;
            toadd.Valign = vert;
            // The label's font is copied at this moment, so later changes to Font do not reach
            // sub-items that already exist.
            toadd.Font = this.objText.Font;
            toadd.Text = value;
            toadd.RelativeTint = c;
            toadd.IsVisible = true;

            this.objSubitems.Add(toadd);
        }

        // Properties
        public string Text
        {
            get { return this.objText.Text; }
            set { this.objText.Text = value; }
        }

        public Color TextColor
        {
            get { return this.objText.TextColor; }
            set 
            {
                this.mainColor = value;
                this.objText.TextColor = value;
            }
        }

        public void ApplyHighlight(Color c)
        {
            // Only the shown colour changes, and mainColor is left as it was, so ResetColor can
            // restore it.
            this.objText.TextColor = c;
        }

        public void ResetColor()
        {
            this.objText.TextColor = this.mainColor;
        }

        public SpriteFont Font
        {
            get { return this.objText.Font; }
            set { this.objText.Font = value; }
        }

        public bool Selectable
        {
            get { return this.blnIsSelectable; }
            set
            {
                this.blnIsSelectable = value;
                if (this.blnIsSelectable)
                {
                    // Only the main label's tint changes; sub-items keep the colour they were
                    // given.
                    this.objText.RelativeTint = Color.White;
                }
                else
                {
                    this.objText.RelativeTint = Color.Gray;
                }
            }
        }
    }
}
