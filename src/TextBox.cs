/*
 * Draws text inside a control. When MultiLine is off, it draws one line aligned horizontally and
 * vertically within the usable area. When MultiLine is on, it word-wraps the text into cached
 * lines that fit UsableWidth. Wrapping is recomputed only when Text or MultiLine is set while a
 * font is present and the text is not empty. Draw tints the text colour with the control tint and
 * alpha, then lays out either the cached lines or the single string.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
	public class TextBox : Control
	{
		public enum AlignStyles { LEFT, CENTER, RIGHT };
		public enum ValignStyles { TOP, CENTER, BOTTOM };

		/// <summary>
		/// Assigning the font does not rewrap the text, so set Text or MultiLine after it.
		/// </summary>
		public SpriteFont Font;

		private bool mMultiLine;

		// Control Properties
		public Color TextColor;
		public AlignStyles Align;
		public ValignStyles Valign;

        // Instance variables
        private string mText;
        private List<string> listLines;
        private int maxVisibleLines;
        private Vector2 drawLoc;
        private Vector2 drawCenterLoc;

		// Constructors
		public TextBox(Rectangle loc, Control p) : base(loc, p)
		{
            this.Align = AlignStyles.LEFT;
            this.Valign = ValignStyles.TOP;
            this.mMultiLine = false;
            this.TextColor = Color.White;
            this.listLines = new List<string>();
            this.drawLoc = new Vector2();
            this.drawCenterLoc = new Vector2(0, 0);
		}

        /// <summary>
        /// Returns the length of the leading word plus the spaces after it, so the spaces stay
        /// attached to that word. A newline ends a word and stays in it. When there is no space
        /// or newline, or the text starts with a space, the whole rest of the text counts as one
        /// word. For example, "ab  cd" gives 4 and "ab\ncd" gives 3.
        /// </summary>
        private int GetFirstWordLength(string txt)
        {
            int ind = txt.IndexOf(" ");
            int newline = txt.IndexOf("\n");
            if (newline >= 0 && (ind < 0 || newline < ind))
            {
                ind = newline + 1;
            }
            if (ind <= 0)
            {
                ind = txt.Length;
            }
            else
            {
                while (ind < txt.Length && txt[ind] == ' ')
                {
                    ind++;
                }
            }
            return ind;
        }

		private void UpdateMultilines()
		{
            string txt = this.mText;
            string word, line = string.Empty;
            this.listLines.Clear();

            while (txt.Length > 0)
            {
                // Get first word as substring
                int ind = GetFirstWordLength(txt);
                word = txt.Substring(0, ind);
                // Remove substring
                txt = txt.Substring(ind);

                // If added to current line, still small enough
                if ((int)Font.MeasureString(line + word).X <= UsableWidth)
                {
                    line += word;
                    // If that last word was actually \n, dump it in
                    if (word.Contains("\n"))
                    {
                        this.listLines.Add(line);
                        line = string.Empty;
                    }
                }
                else if (line.Length == 0)
                {
                    // Line was empty and the word is too big
                    line = word;
                    // A word too wide for an empty line is put on a line by itself and is not
                    // split, so it can run past the edge.
                    this.listLines.Add(line);
                    line = string.Empty;
                }
                else
                {
                    // The line so far is finished, and the word that did not fit starts the next
                    // one.
                    this.listLines.Add(line);
                    line = word;
                    // A newline word that starts a line ends it too
                    if (word.Contains("\n"))
                    {
                        this.listLines.Add(line);
                        line = string.Empty;
                    }
                }
            }

            // Add the last line
            if (line.Length > 0)
            {
                this.listLines.Add(line);
            }

            // Counts how many rows fit: a usable height of 100 with LineSpacing 24 gives 4. Lines
            // past that count stay in the list but are not drawn.
            this.maxVisibleLines = this.UsableHeight / this.Font.LineSpacing;
        }

		public string Text 
		{	get { return this.mText; } 
			set 
			{ 
				// Empty text skips rewrapping and leaves the old lines cached, but Draw draws
				// nothing for empty text.
				this.mText = value;

				// Adjust for multiple lines
				if (this.mMultiLine && this.Font != null && !string.IsNullOrEmpty(this.mText))
				{
					UpdateMultilines();
				}
			} 
		}

		public bool MultiLine 
		{
			get { return this.mMultiLine; }
			set
			{
				this.mMultiLine = value;

				// Adjust for multiple lines
				if (this.mMultiLine && this.Font != null && !string.IsNullOrEmpty(this.mText))
				{
					UpdateMultilines();
				}
			}
		}

        private int GetHorizAlignment(string s, int wd)
        {
            int x = 0;
            int length = 0;

            if (Font != null)
            {
                length = (int)Font.MeasureString(s).X;
                // Text wider than the box is treated as exactly as wide, so the offset is never
                // negative. Centring a 120-pixel string in 100 gives 0 rather than -10.
                if (length > wd)
                {
                    length = wd;
                }
            }

            // With no font, the length stays 0, so centring gives half the width and
            // right-aligning gives the full width.
            switch (Align)
            {
                case AlignStyles.LEFT:
                    x = 0;
                    break;

                case AlignStyles.CENTER:
                    // For example, an 80-pixel string in a 200-pixel area starts at (200 - 80) / 2
                    // = 60.
                    x = (wd - length) / 2;
                    break;

                case AlignStyles.RIGHT:
                    x = wd - length;
                    break;
            }

            return x;
        }

        private int GetVerticalAlignment(string s, int ht)
        {
            int y = 0;
            int height = 0;

            if (Font != null)
            {
                height = (int)Font.MeasureString(s).Y;
                // Clamped in the same way as the width, so bottom and centre offsets stay at or
                // above 0.
                if (height > ht)
                {
                    height = ht;
                }
            }

            switch (Valign)
            {
                case ValignStyles.TOP:
                    y = 0;
                    break;

                case ValignStyles.CENTER:
                    y = (ht - height) / 2;
                    break;

                case ValignStyles.BOTTOM:
                    y = ht - height;
                    break;
            }

            return y;
        }

		public override void Draw(SpriteBatch sb)
		{
			base.Draw(sb);

			// The text colour is combined with the control's tint before any fading.
			Color color = Utility.GetTintedColor(TextColor, Tint);
			// Multiplying the colour by Alpha scales all four channels, which fades the text.
			if (Alpha < 1.0f)
				color *= Alpha;

			if (this.Font != null && !string.IsNullOrEmpty(this.Text))
			{
				if (this.mMultiLine && this.Font != null && this.mText.Length > 0)
				{
                    // Use multi lines
					for (int i = 0; i < this.maxVisibleLines; i++)
					{
                        if (i < this.listLines.Count)
						{
                            drawLoc.X = this.Left + this.Padding + GetHorizAlignment(this.listLines[i], UsableWidth);
                            // Rows step by LineSpacing minus 4, and each line is aligned
                            // vertically within that reduced row height rather than within the
                            // whole box.
                            drawLoc.Y = this.Top + this.Padding + i * (this.Font.LineSpacing - 4) + GetVerticalAlignment(listLines[i], this.Font.LineSpacing - 4);
                            sb.DrawString(this.Font, this.listLines[i], drawLoc, color);
						}
					}
				}
				else
				{
					// Single line
                    drawLoc.X = this.Left + this.Padding + GetHorizAlignment(this.Text, UsableWidth);
                    drawLoc.Y = this.Top + this.Padding + GetVerticalAlignment(this.Text, UsableHeight);

                    // Only the single-line path applies Scale. Multi-line text is always drawn
                    // unscaled.
                    if (Scale == 1.0f)
                    {
                        sb.DrawString(this.Font, this.Text, drawLoc, color);
                    }
                    else
                    {
                        drawCenterLoc.X = drawLoc.X + Font.MeasureString(Text).X / 2.0f;
                        drawCenterLoc.Y = drawLoc.Y + Font.MeasureString(Text).Y / 2.0f;

                        // With the origin at zero, scaling grows the text from drawLoc as its
                        // top-left corner, so the alignment offsets were computed for the unscaled
                        // size.
                        sb.DrawString(Font, Text, drawLoc, color, 0f, Vector2.Zero, Scale, SpriteEffects.None, 0f);
                    }
				}
			}
		}
	}
}
