/*
 * Draws a horizontal meter filled in proportion to Value over MaxValue, with optional centred text
 * and a fading highlight strip that marks a recent change. HighlightChange arms the strip from the
 * current Value, Update counts its timer down by elapsed milliseconds and shrinks it, and Draw
 * places it on the bar. No part of the bar is drawn when MaxValue is zero or below.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace QuareNix
{
	public class StatusBar : Control
	{
		private Texture2D imgPic;

		public Color BarColor;
		public Color TextColor;
		public Color HighlightColor;
		public int HighlightTime;

		public int MaxValue;
		public int Value;
		public string Text;
		public SpriteFont Font;

		private int CurrentHighlightTimer;
		private int HighlightStart;
		private int HighlightValue;//used to determine if/where to draw highlight
		private int CurrentHighlightLength;//used to determine actual length of highlight

		public StatusBar (Rectangle loc, Control p) : base (loc, p)
		{
			BarColor = Color.White;
			TextColor = Color.White;
			HighlightColor = Color.White;
			HighlightTime = 0;
			BuildEmptyImage ();
			Font = null;
			Text = "";
			CurrentHighlightTimer = 0;
		}

		/// <summary>
		/// Every texel has all bits set, which in the texture's default colour format is opaque
		/// white, so the colour passed to each draw is exactly what appears.
		/// </summary>
		private void BuildEmptyImage ()
		{
			uint[] dat = new uint[4];
			dat [0] = uint.MaxValue;
			dat [1] = uint.MaxValue;
			dat [2] = uint.MaxValue;
			dat [3] = uint.MaxValue;
			imgPic = new Texture2D (GraphicsDev, 2, 2);
			imgPic.SetData<uint> (dat);
		}

		public void HighlightChange(int dx)
		{
			// The highlight is armed only when HighlightTime is positive, because Update divides
			// by it while the timer runs.
			if(IsActive && HighlightTime > 0){
				CurrentHighlightTimer = HighlightTime;
				HighlightStart = Value;
				if(HighlightStart > MaxValue){
					HighlightStart = MaxValue;
				}
				// The sign is flipped: dx = -10 at Value 40 stores 10, so Draw shades from 40 up
				// to 50.
				HighlightValue = -dx;
				CurrentHighlightLength = -dx;

			}
		}

		public bool IsHighlighted
		{
			get{
				return CurrentHighlightTimer > 0;
			}
		}

		public override void Update (GameTime gt)
		{
			if(CurrentHighlightTimer > 0){
				CurrentHighlightTimer -= (int)gt.ElapsedGameTime.TotalMilliseconds;
				// Length shrinks linearly with the remaining time: HighlightValue 10,
				// HighlightTime 1000 and 500 ms left give 5.
				CurrentHighlightLength = CurrentHighlightTimer * HighlightValue / HighlightTime;
			}
			base.Update (gt);
		}

		public override void Draw (SpriteBatch sb)
		{
			if (MaxValue > 0) {
				// Fill width in pixels: Value 40 of MaxValue 100 across 200 usable pixels gives
				// 80.
				int ofs = (Value * UsableWidth) / MaxValue;
				if(ofs > RelativePosition.Width){
					ofs = RelativePosition.Width;
				}
				Color c = BarColor;
				Color tc = TextColor;
				if(Tint != Color.White){
					c = Utility.GetTintedColor (BarColor, Tint);
					tc = Utility.GetTintedColor (TextColor, Tint);
				}
				Rectangle r = new Rectangle (Left, Top, UsableWidth, UsableHeight);
				// The whole track is drawn first at half brightness, then the filled part is drawn
				// over it with the same rectangle.
				sb.Draw (imgPic, r, Color.Lerp (c, Color.Black, 0.5f));
				r.Width = ofs;
				sb.Draw (imgPic, r, c);
				if(CurrentHighlightTimer >0){
					if(CurrentHighlightLength > 0){
						//positive value, going ~up~ or right
						r.X += (UsableWidth * HighlightStart) / MaxValue;
						r.Width = (UsableWidth * CurrentHighlightLength) / MaxValue;
					}
					else{
						//negative value, start at end and work back
						r.X += (UsableWidth * (HighlightStart + CurrentHighlightLength)) / MaxValue;
						r.Width = (UsableWidth * Math.Abs(CurrentHighlightLength)) / MaxValue;
					}
					sb.Draw (imgPic, r, HighlightColor);
				}
				if (Font != null && !string.IsNullOrEmpty (Text)) {
					Vector2 sz = Font.MeasureString (Text);
					Vector2 v = new Vector2 (Left + (UsableWidth - sz.X) / 2, Top + (UsableHeight - sz.Y) / 2);
					sb.DrawString (Font, Text, v, tc);
				}
			}
			base.Draw (sb);
		}
	}
}
