/*
 * An on-screen character picker: a 4 by 13 grid with uppercase letters in the top two rows and
 * lowercase in the bottom two, plus a cursor moved by the Move methods. LoadContent divides the
 * control's area into one cell per character. Draw centres each letter in its cell and stretches
 * the cursor image over the selected cell. GetCurrentCharacter returns the letter under the
 * cursor. LoadContent must run before Draw, because the cell rectangles are built there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuareNix
{
    public class TextEntry : Control
    {
        #region Member Variables

        private const int NUM_CHARS_COLS = 13;
        private const int NUM_CHARS_ROWS = 4;

        public enum TextMode
        {
            STANDARD_UPPER,
            STANDARD_LOWER,
        }
        
        private TextMode currentTextMode;
        /// <summary>
        /// The cursor's row and column index both the character map and the cell grid; the Move
        /// methods keep them within 0 to 3 and 0 to 12.
        /// </summary>
        private int currentRow;
        private int currentColumn;
				
        public SpriteFont Font;
        public Texture2D CursorImage;
		/// <summary>
		/// These are kept as fields and overwritten for each cell in Draw.
		/// </summary>
		private Vector2 DrawLocation;
		private Vector2 StringSize;
        private string CurrentString;

		private string[,] CurrentCharacterMap = null;
        /// <summary>
        /// Cell rectangles indexed [row, column] like the map; null until LoadContent runs.
        /// </summary>
        private Rectangle[,] CharacterMapAreas;
        
        
        #endregion
        
        #region Construction
        
        public TextEntry(Rectangle loc, Control p) : base(loc, p)
        {
        	// The first index is the row: [0,0] is 'A' at the top left and [3,12] is 'z' at the
        	// bottom right.
        	string[,] standard = new string[NUM_CHARS_ROWS, NUM_CHARS_COLS];
        	
			standard[0, 0] = "A";
			standard[0, 1] = "B";
			standard[0, 2] = "C";
			standard[0, 3] = "D";
			standard[0, 4] = "E";
			standard[0, 5] = "F";
			standard[0, 6] = "G";
			standard[0, 7] = "H";
			standard[0, 8] = "I";
			standard[0, 9] = "J";
			standard[0, 10] = "K";
			standard[0, 11] = "L";
			standard[0, 12] = "M";

			standard[1, 0] = "N";
			standard[1, 1] = "O";
			standard[1, 2] = "P";
			standard[1, 3] = "Q";
			standard[1, 4] = "R";
			standard[1, 5] = "S";
			standard[1, 6] = "T";
			standard[1, 7] = "U";
			standard[1, 8] = "V";
			standard[1, 9] = "W";
			standard[1, 10] = "X";
			standard[1, 11] = "Y";
			standard[1, 12] = "Z";

			standard[2, 0] = "a";
			standard[2, 1] = "b";
			standard[2, 2] = "c";
			standard[2, 3] = "d";
			standard[2, 4] = "e";
			standard[2, 5] = "f";
			standard[2, 6] = "g";
			standard[2, 7] = "h";
			standard[2, 8] = "i";
			standard[2, 9] = "j";
			standard[2, 10] = "k";
			standard[2, 11] = "l";
			standard[2, 12] = "m";

			standard[3, 0] = "n";
			standard[3, 1] = "o";
			standard[3, 2] = "p";
			standard[3, 3] = "q";
			standard[3, 4] = "r";
			standard[3, 5] = "s";
			standard[3, 6] = "t";
			standard[3, 7] = "u";
			standard[3, 8] = "v";
			standard[3, 9] = "w";
			standard[3, 10] = "x";
			standard[3, 11] = "y";
			standard[3, 12] = "z";
			
        	CurrentCharacterMap = standard;

			DrawLocation = new Vector2(0.0f, 0.0f);
			StringSize = new Vector2(0.0f, 0.0f);
        }
        
        #endregion

        #region Override Methods

        public override void LoadContent()
        {
			// Map has been set by this point, so we can create the map areas
			int charWidth = this.RelativePosition.Width / NUM_CHARS_COLS;
			// Integer division leaves leftover pixels uncovered: a 400-wide control gives 30-pixel
			// cells that span 390 and leave 10 on the right.
			int charHeight = this.RelativePosition.Height / NUM_CHARS_ROWS;

            CharacterMapAreas = new Rectangle[NUM_CHARS_ROWS, NUM_CHARS_COLS];

            for (int y = 0; y < NUM_CHARS_ROWS; y++)
            {
                for (int x = 0; x < NUM_CHARS_COLS; x++)
                {
                    // Cells are offset by Left and Top, so they sit where the control is placed
                    // rather than at the origin.
                    CharacterMapAreas[y, x] = new Rectangle(this.Left + (x * charWidth), this.Top + (y * charHeight), charWidth, charHeight);
                }
            }
        	
        	// Reloading content also returns the cursor to 'A'.
        	ResetState();        	

			base.LoadContent();
        }

        #endregion

        #region Public Methods
                
        public void ResetState()
        {
            currentTextMode = TextMode.STANDARD_UPPER;
        	currentRow = 0;
        	currentColumn = 0;
        }
        
        public void ToggleCase()
        {
        	if (currentTextMode == TextMode.STANDARD_LOWER)
        	{
        		currentTextMode = TextMode.STANDARD_UPPER;
        	}
        	else
        	{
        		currentTextMode = TextMode.STANDARD_LOWER;
        	}
        }
        
        public string GetCurrentCharacter()
        {
            // Row and column start at 0 and the Move methods wrap them, so this index stays within
            // the map.
            return CurrentCharacterMap[currentRow, currentColumn];
        }
        
		public void MoveUp()
		{
			// Moving up from the top row wraps to the bottom; the other Move methods wrap the same
			// way along their axis.
			currentRow--;
			
			if (currentRow < 0)
			{
				currentRow = NUM_CHARS_ROWS - 1;
			}
		}
		
		public void MoveDown()
		{
			currentRow++;
			
			if (currentRow >= NUM_CHARS_ROWS)
			{
				currentRow = 0;
			}
		}
		
		public void MoveLeft()
		{
			currentColumn--;
			
			if (currentColumn < 0)
			{
				currentColumn = NUM_CHARS_COLS - 1;
			}
		}
		
		public void MoveRight()
		{
			currentColumn++;
			
			if (currentColumn >= NUM_CHARS_COLS)
			{
				currentColumn = 0;
			}
		}

		public override void Draw(SpriteBatch sb)
		{
			base.Draw(sb);

			if (Font != null)
			{
				for (int i = 0; i < NUM_CHARS_ROWS; i++)
				{
					for (int j = 0; j < NUM_CHARS_COLS; j++)
					{
                        CurrentString = CurrentCharacterMap[i, j];

						// Empty entries are skipped but still occupy their cell.
						if (!String.IsNullOrEmpty(CurrentString))
						{
							StringSize = Font.MeasureString(CurrentString);
							// Example of centring: a 30 by 40 cell at (100, 50) and a letter
							// measuring 12 by 20 give a draw position of (109, 60).
							DrawLocation.X = CharacterMapAreas[i, j].Left + ((CharacterMapAreas[i, j].Width - StringSize.X) / 2);
							DrawLocation.Y = CharacterMapAreas[i, j].Top + ((CharacterMapAreas[i, j].Height - StringSize.Y) / 2);
							
							sb.DrawString(Font, CurrentString, DrawLocation, this.Tint);
						}
					}
				}
				
				// The cursor is drawn after the letters, so it sits on top of them, and only when
				// a font is set, since it is inside that check.
				if (CursorImage != null)
				{
					sb.Draw(CursorImage, CharacterMapAreas[currentRow, currentColumn], this.Tint);
				}
			}
		}

		#endregion
	}
}
