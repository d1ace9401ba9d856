/*
 * Draws a framed label with an optional icon on the left and the text placed after it. The icon is
 * centred vertically, and the text is aligned horizontally and vertically by the Align and Valign
 * styles borrowed from TextBox, tinted and faded by the control's Tint and Alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace QuareNix
{
	public class TextBoxWithIcon : Control
	{
		public string Text;
		public SpriteFont Font;
		public Color TextColor;
		public Texture2D Image;
		public Rectangle ImageSource;
		public TextBox.AlignStyles Align;
		public TextBox.ValignStyles Valign;

		private Vector2 drawLoc, drawCenterLoc;
		private Rectangle imgLoc;

		public TextBoxWithIcon (Rectangle loc, Control p) : base(loc, p)
		{
			TextColor = Color.White;
			drawLoc = new Vector2 (0, 0);
			drawCenterLoc = new Vector2 (0, 0);
			imgLoc = new Rectangle (0, 0, 0, 0);
			Align = TextBox.AlignStyles.LEFT;
			Valign = TextBox.ValignStyles.TOP;
		}

		/// <summary>
		/// Returns the text's offset inside width wd. The measured width is capped at wd, so
		/// overlong text gets offset 0 for every style. With no font the width counts as 0, so
		/// CENTER in 100 gives 50.
		/// </summary>
		private int GetHorizAlignment (string s, int wd)
		{
			int val = 0;
			int sWidth = 0;

			if (Font != null) {
				sWidth = (int)(Font.MeasureString (s).X);
				if (sWidth > wd) {
					sWidth = wd;
				}
			}
			switch (Align) {
			case TextBox.AlignStyles.LEFT:
				val = 0;
				break;
			case TextBox.AlignStyles.CENTER:
				val = (wd - sWidth) / 2;
				break;
			case TextBox.AlignStyles.RIGHT:
				val = wd - sWidth;
				break;
			}

			return val;
		}

		/// <summary>
		/// This uses the same scheme as the horizontal case, but against height ht and the Valign
		/// style.
		/// </summary>
		private int GetVerticalAlignment (string s, int ht)
		{
			int val = 0;
			int sHeight = 0;

			if (Font != null) {
				sHeight = (int)(Font.MeasureString (s).Y);
				if (sHeight > ht) {
					sHeight = ht;
				}
			}
			switch (Valign) {
			case TextBox.ValignStyles.TOP:
				val = 0;
				break;
			case TextBox.ValignStyles.CENTER:
				val = (ht - sHeight) / 2;
				break;
			case TextBox.ValignStyles.BOTTOM:
				val = ht - sHeight;
				break;
			}

			return val;
		}

		public override void Draw (SpriteBatch sb)
		{
			Color nc;

			if (IsVisible) {
				DrawFrame (sb);
				nc = Utility.GetTintedColor (TextColor, Tint) * Alpha;
				int ofs = 0;
				// Window trimming reserves an 8-pixel margin on the left.
				if (m_blnShowWindowTrimming) {
					ofs = 8;
				}
				int imgUsed = ofs;
				if (Image != null) {
					imgLoc.X = Left + ofs;
					imgLoc.Y = Top + (RelativePosition.Height - ImageSource.Height) / 2;
					imgLoc.Width = ImageSource.Width;
					imgLoc.Height = ImageSource.Height;
					// The text starts after the icon plus an 8-pixel gap: trimming on and a
					// 16-wide icon give imgUsed 32.
					imgUsed += ImageSource.Width + 8;
					sb.Draw (Image, imgLoc, ImageSource, Tint * Alpha);
				}
				if (Font != null && !string.IsNullOrEmpty (Text)) {
					// Horizontal alignment uses only the width left over after the icon, while
					// vertical alignment uses the full height.
					drawLoc.X = Left + imgUsed + GetHorizAlignment (Text, RelativePosition.Width - imgUsed);
					drawLoc.Y = Top + GetVerticalAlignment (Text, RelativePosition.Height);
					if (Scale == 1f) {
						sb.DrawString (Font, Text, drawLoc, nc);
					} else {
						drawCenterLoc.X = drawLoc.X + Font.MeasureString (Text).X / 2f;
						drawCenterLoc.Y = drawLoc.Y + Font.MeasureString (Text).Y / 2f;
						sb.DrawString (Font, Text, drawLoc, nc, 0, Vector2.Zero, Scale, SpriteEffects.None, 0f);
					}
				}
			}
		}
	}
}
