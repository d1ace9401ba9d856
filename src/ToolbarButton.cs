/*
 * A tab button owned by a Toolbar, which supplies its font, text colour and tab images. Setting
 * Text caches the text's measured size, which Draw uses to centre the label. Releasing the left
 * mouse button asks the container to make this button's OrderId the active tab.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace QuareNix
{
	public class ToolbarButton : Control
	{
		public bool IsActiveTab;
		public int OrderId;

		protected Vector2 _TextLoc;
		protected Rectangle _DrawLoc;
		protected string _Text;
		protected int _TextWidth;
		protected int _TextHeight;
		protected Toolbar _Container;

		public ToolbarButton(int id, Rectangle loc, Toolbar p) : base(loc, p)
		{
			OrderId = id;
			_Container = p;
			IsActiveTab = false;
			_TextLoc = new Vector2();
			_DrawLoc = new Rectangle();
			_TextWidth = 0;
			_TextHeight = 0;
			_Text = "";
		}

		public void SetTextSizes(){
			// Sizes are measured only here, so a container font assigned after Text needs another
			// call. Without a font, the size falls back to the button's dimensions minus Padding.
			_TextWidth = _Container.Font != null ? (int)_Container.Font.MeasureString(_Text).X : (RelativePosition.Width - Padding);
			_TextHeight = _Container.Font != null ? (int)_Container.Font.MeasureString(_Text).Y : (RelativePosition.Height - Padding);
		}

		public string Text
		{
			set { 
				_Text = value; 
				SetTextSizes();
			}
			get
			{
				return _Text;
			}
		}

		public override void MouseButtonUp (int x, int y, bool leftButton, bool rightButton)
		{
			if(leftButton){
				_Container.SetActiveTab(OrderId);
			}
			base.MouseButtonUp (x, y, leftButton, rightButton);
		}

		public override void Draw (SpriteBatch sb)
		{
			_DrawLoc.X = Left;
			_DrawLoc.Y = Top;
			_DrawLoc.Width = RelativePosition.Width;
			_DrawLoc.Height = RelativePosition.Height;

			// With no tab image there is no background. The active image is used only for the
			// active tab when one exists; otherwise the normal tab image is drawn.
			if(_Container.TabImage != null){
				if(IsActiveTab && _Container.ActiveTabImage != null){
					sb.Draw(_Container.ActiveTabImage, _DrawLoc, _Container.ActiveTabSourceLocation, Tint);
				}
				else{
					sb.Draw(_Container.TabImage, _DrawLoc, _Container.TabSourceLocation, Tint);
				}
			}

			if(!string.IsNullOrEmpty(Text) && _Container.Font != null){
				_TextLoc.X = Left + (RelativePosition.Width - _TextWidth) / 2;
				_TextLoc.Y = Top + (RelativePosition.Height - _TextHeight) / 2;
				sb.DrawString(_Container.Font, Text, _TextLoc, _Container.TextColor);
			}

			base.Draw (sb);
		}
	}
}
