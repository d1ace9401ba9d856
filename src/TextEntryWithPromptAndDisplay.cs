/*
 * Combines a prompt box, a display of the text typed so far and an on-screen character grid into
 * one text entry control. The children are created in LoadContent, so it must run before any
 * property or method here is used. Cursor moves and case changes pass straight to the grid.
 * SelectCharacter copies the grid's current character into the display, and EraseCharacter removes
 * the last one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace QuareNix
{
    public class TextEntryWithPromptAndDisplay : Control
    {

        private const string SAMPLE_STRING = "WWWWWWWWWWWWWWWWWWWW";
        private const int SPACING = 4;
        private const int DBL_SPACING = 8;

        private SpriteFont myFont;
        /// <summary>
        /// Stays 0 until MaxCharacters is set, and at 0 SelectCharacter appends nothing.
        /// </summary>
        private int maxChars;

        private TextBox txtPrompt;
        private TextBox txtText;
        private TextEntry objEntry;

        public TextEntryWithPromptAndDisplay(Rectangle loc, Control p)
            : base(loc, p)
        {
            myFont = null;
            maxChars = 0;
        }

        /// <summary>
        /// For a width of 400, the display sits at x 200, y 4, 196 wide and 64 high. The prompt
        /// sits at x 4, y 8, 196 wide and 44 high, and the grid runs from y 72 to the bottom, 392
        /// wide.
        /// </summary>
        public override void LoadContent()
        {
            // Setup Text Display
            txtText = new TextBox(new Rectangle(RelativePosition.Width / 2, SPACING, RelativePosition.Width / 2 - SPACING, 8 * DBL_SPACING), this);
            txtText.SetTrimming(WindowTrim, SPACING, SPACING);
            txtText.Padding = DBL_SPACING;
            txtText.Text = "";
            txtText.IsVisible = true;
            // Setup Text Prompt
            txtPrompt = new TextBox(new Rectangle(SPACING, DBL_SPACING, (RelativePosition.Width - DBL_SPACING) / 2, 6 * DBL_SPACING - SPACING), this);
            txtPrompt.IsVisible = true;
            // Setup Keyboard
            objEntry = new TextEntry(new Rectangle(SPACING, 9 * DBL_SPACING, RelativePosition.Width - DBL_SPACING, RelativePosition.Height - 9 * DBL_SPACING), this);
            objEntry.SetTrimming(WindowTrim, SPACING, SPACING);
            objEntry.LoadContent();
            objEntry.CursorImage = Content.Load<Texture2D>("Images\\TextSelection");
            objEntry.IsVisible = true;
            base.LoadContent();
        }

        /// <summary>
        /// Clears the typed text and the grid state but keeps the prompt.
        /// </summary>
        public void ResetState()
        {
            this.txtText.Text = "";
            this.objEntry.ResetState();
        }

        public string Prompt
        {
            get { return this.txtPrompt.Text; }
            set { this.txtPrompt.Text = value; }
        }

        /// <summary>
        /// Setting Text writes the display directly, with no MaxCharacters check.
        /// </summary>
        public string Text
        {
            get { return this.txtText.Text; }
            set { this.txtText.Text = value; }
        }

        public int MaxCharacters 
        {
            get { return this.maxChars; }
            set { this.maxChars = value; }
        }

        /// <summary>
        /// One font is shared by all three children; reading it returns the display's font.
        /// </summary>
        public SpriteFont Font
        {
            get { return this.txtText.Font; }
            set { 
                this.myFont = value;
                this.txtPrompt.Font = myFont;
                this.txtText.Font = myFont;
                this.objEntry.Font = myFont;
            }
        }

        /// <summary>
        /// Set as currently Uppercase
        /// </summary>
        public void ToggleCase()
        {
            this.objEntry.ToggleCase();
        }
        
        /// <summary>
        /// Move cursor up
        /// </summary>
        public void MoveUp()
        {
            this.objEntry.MoveUp();
        }

        /// <summary>
        /// Move cursor down
        /// </summary>
        public void MoveDown()
        {
            this.objEntry.MoveDown();
        }

        /// <summary>
        /// Move cursor left
        /// </summary>
        public void MoveLeft()
        {
            this.objEntry.MoveLeft();
        }

        /// <summary>
        /// Move cursor right
        /// </summary>
        public void MoveRight()
        {
            this.objEntry.MoveRight();
        }

        /// <summary>
        /// Erase current character
        /// </summary>
        public void EraseCharacter()
        {
            // Null or empty text is left unchanged.
            if (!String.IsNullOrEmpty(this.txtText.Text))
            {
                this.txtText.Text = this.txtText.Text.Substring(0, this.txtText.Text.Length - 1);
            }
        }

        /// <summary>
        /// Pick the current character
        /// </summary>
        /// <returns></returns>
        public bool SelectCharacter()
        {
            bool end = false;
            string c = objEntry.GetCurrentCharacter();
            // The grid reports the finishing key as the string END, and this returns true without
            // adding anything.
            if (c != "END")
            {
                // At the limit further picks are dropped and false is returned, so with
                // MaxCharacters 8 the ninth pick leaves the text unchanged.
                if (this.txtText.Text.Length < maxChars)
                {
                    this.txtText.Text = this.txtText.Text + c;
                }
            }
            else
            {
                end = true;
            }
            return end;
        }
    }
}
