/*
 * Draws text boxes in the block font, where each glyph is an 8x8 white square and glyphs sit 8
 * pixels apart, and checks alignment, word wrapping, header text and icon placement by reading
 * single pixels after a render.
 */
using Microsoft.Xna.Framework;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class TextBoxTests
    {
        [Fact]
        public void TextBoxAlignsOneLineAndWrapsWordsOnMany()
        {
            TestScene scene = TestGame.NewScene();
            GameController gc = scene.Game;
            TextBox right = new TextBox(new Rectangle(10, 10, 100, 10), scene);
            right.IsVisible = true;
            right.Font = TestGame.BlockFont;
            right.Align = TextBox.AlignStyles.RIGHT;
            right.Text = "ab";
            // Three 40-pixel-wide boxes side by side at x 10, 60 and 110; 40 pixels fit five
            // glyphs.
            foreach ((int x, string text) in new[] { (10, "aa bb cc"), (60, "aa\nbb cc"), (110, "aaaa b\nc") })
            {
                TextBox wrapped = new TextBox(new Rectangle(x, 30, 40, 60), scene);
                wrapped.IsVisible = true;
                wrapped.Font = TestGame.BlockFont;
                wrapped.MultiLine = true;
                wrapped.Text = text;
            }

            Color[,] pixels = TestGame.Render(gc);
            // Right alignment: the box ends at 10 + 100 = 110 and "ab" is 16 wide, so it starts at
            // 94.
            Assert.Equal(Color.White, pixels[94, 12]);
            Assert.Equal(Color.Black, pixels[93, 12]);
            // "aa " then "bb cc", rows 6 apart.
            Assert.Equal(Color.White, pixels[12, 32]);
            // x 36 falls in the fourth glyph, which would be b had "aa bb" stayed on the first
            // row; black shows it wrapped.
            Assert.Equal(Color.Black, pixels[36, 32]);
            Assert.Equal(Color.White, pixels[36, 42]);
            // The second row, "bb cc", is 40 wide and runs from 10 to 50.
            Assert.Equal(Color.White, pixels[49, 42]);
            Assert.Equal(Color.Black, pixels[51, 42]);
            // A newline inside a word, or in a word that overflows, ends its row: "aa", "bb cc"
            // and "aaaa ", "b", "c".
            Assert.Equal(Color.White, pixels[90, 38]);
            Assert.Equal(Color.White, pixels[112, 48]);
            Assert.Equal(Color.Black, pixels[112, 51]);
        }

        [Fact]
        public void HeaderAndIconBoxesPlaceTheirText()
        {
            TestScene scene = TestGame.NewScene();
            GameController gc = scene.Game;
            TextBoxWithHeader header = new TextBoxWithHeader(new Rectangle(10, 100, 100, 40), scene);
            header.IsVisible = true;
            header.HeaderFont = TestGame.BlockFont;
            header.Font = TestGame.BlockFont;
            header.HeaderText = "h";
            header.Text = " d";
            TextBoxWithIcon icon = new TextBoxWithIcon(new Rectangle(120, 100, 60, 20), scene);
            icon.IsVisible = true;
            icon.Image = TestGame.Solid(6, 6, Color.Lime);
            icon.ImageSource = new Rectangle(0, 0, 6, 6);
            icon.Font = TestGame.BlockFont;
            icon.Text = "i";

            Color[,] pixels = TestGame.Render(gc);
            // The body text " d" begins with a space, so x 16 is blank on its row and d's glyph
            // covers 24.
            Assert.Equal(Color.White, pixels[16, 105]);
            Assert.Equal(Color.Black, pixels[16, 115]);
            Assert.Equal(Color.White, pixels[24, 115]);
            Assert.Equal(Color.Lime, pixels[122, 109]);
            // The icon fills the left of its box and "i" sits past it: black at 130, white at 136.
            Assert.Equal(Color.White, pixels[136, 102]);
            Assert.Equal(Color.Black, pixels[130, 102]);
        }
    }
}
