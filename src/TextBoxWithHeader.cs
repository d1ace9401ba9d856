/*
 * A control built from two child text boxes: a one-line header strip at the top and a detail area
 * below it. The properties forward text and fonts to those children. Setting a header font moves
 * the detail area to sit just under the header's line height, and setting a detail font switches
 * the detail box to multiline.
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
	public class TextBoxWithHeader : Control
	{
		private TextBox txtHeaderText;
		private TextBox txtDetailText;

		public TextBoxWithHeader(Rectangle loc, Control p) : base(loc, p)
		{
			// Child positions are relative to this control: the header is inset 4 pixels on the
			// left, right and top and is 20 high, and the detail starts at 24 and runs to the
			// bottom, e.g. 192 by 76 in a 200 by 100 box.
			txtHeaderText = new TextBox(new Rectangle(4, 4, loc.Width - 8, 20), this);
			txtHeaderText.IsVisible = true;

			txtDetailText = new TextBox(new Rectangle(4, 24, loc.Width - 8, loc.Height - 24), this);
			txtDetailText.IsVisible = true;
		}

		public string HeaderText
		{
			get
			{
				// The getters fall back to empty text, or to a null font, when a child is missing.
				string res = string.Empty;
				if (txtHeaderText != null)
				{
					res = txtHeaderText.Text;
				}

				return res;
			}
			set
			{
				if (txtHeaderText != null)
				{
					txtHeaderText.Text = value;
				}
			}
		}

		public string Text
		{
			get
			{
				string res = string.Empty;
				if (txtDetailText != null)
				{
					res = txtDetailText.Text;
				}

				return res;
			}
			set
			{
				if (txtDetailText != null)
				{
					txtDetailText.Text = value;
				}
			}

		}

		public SpriteFont HeaderFont
		{
			get
			{
				SpriteFont res = null;
				if (txtHeaderText != null)
				{
					res = txtHeaderText.Font;
				}

				return res;
			}
			set
			{
				if (txtHeaderText != null)
				{
					txtHeaderText.Font = value;

					if (txtHeaderText.Font != null)
					{
						// Detail text moves to start just below the header's line, inset as the header
						// is, and fills the remaining height.
						txtDetailText.RelativePosition.Y = txtHeaderText.RelativePosition.Y + txtHeaderText.Font.LineSpacing;
						// Example: a header at Y 4 with a LineSpacing of 18 places the detail at Y
						// 22, giving it a height of 78 in a 100-high box.
						txtDetailText.RelativePosition.Height = this.RelativePosition.Height - txtDetailText.RelativePosition.Y;
					}
				}
			}
		}

		public SpriteFont Font
		{ 
			get
			{
				SpriteFont res = null;
				if (txtDetailText != null)
				{
					res = txtDetailText.Font;
				}

				return res;
			}
			set
			{
				if (txtDetailText != null)
				{
					txtDetailText.Font = value;

					// Only a font set while MultiLine is off triggers the switch; later sets find
					// MultiLine already true.
					if (txtDetailText.Font != null && txtDetailText.MultiLine == false)
					{
						// A bit of a hack, but if they are using the whole box...
						if (txtDetailText.Text == null)
						{
							txtDetailText.Text = string.Empty;
						}

						txtDetailText.MultiLine = true;
					}
				}
			}

		}

	}
}
