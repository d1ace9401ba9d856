/*
 * Types into TextEntryWithPromptAndDisplay by moving its character cursor and selecting, and
 * checks the character limit, erasing, wrapping at each edge and reset.
 */
using Microsoft.Xna.Framework;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class TextEntryTests
    {
        [Fact]
        public void SelectsCharactersUpToTheLimitAndErasesTheLast()
        {
            TestScene scene = TestGame.NewScene();
            TextEntryWithPromptAndDisplay entry = new TextEntryWithPromptAndDisplay(new Rectangle(0, 0, 400, 300), scene);
            entry.LoadContent();
            entry.MaxCharacters = 3;

            entry.SelectCharacter();
            entry.MoveRight();
            entry.SelectCharacter();
            entry.MoveDown();
            // Down twice from B reaches lowercase b.
            entry.MoveDown();
            entry.SelectCharacter();
            // This fourth select is dropped because MaxCharacters is 3.
            entry.SelectCharacter();
            Assert.Equal("ABb", entry.Text);

            entry.EraseCharacter();
            Assert.Equal("AB", entry.Text);
        }

        [Fact]
        public void GridWrapsOnEachEdgeAndResetsToTheFirstLetter()
        {
            // This scene is never started, unlike the ones from NewScene.
            TestScene scene = new TestScene(TestGame.NewController());
            TextEntryWithPromptAndDisplay entry = new TextEntryWithPromptAndDisplay(new Rectangle(0, 0, 400, 300), scene);
            entry.LoadContent();
            entry.Font = TestGame.BlockFont;
            entry.Prompt = "Name";
            entry.MaxCharacters = 5;

            // Each move here crosses an edge: up from A wraps to n, left to z, down to M and right
            // back to A; after the toggle the selected letter is still A.
            entry.MoveUp();
            entry.SelectCharacter();
            entry.MoveLeft();
            entry.SelectCharacter();
            entry.MoveDown();
            entry.SelectCharacter();
            entry.MoveRight();
            entry.ToggleCase();
            entry.SelectCharacter();
            Assert.Equal("nzMA", entry.Text);

            entry.MoveDown();
            // ResetState clears the text and puts the cursor back on A but keeps the prompt.
            entry.ResetState();
            Assert.Equal("", entry.Text);
            Assert.Equal("Name", entry.Prompt);
            entry.SelectCharacter();
            Assert.Equal("A", entry.Text);
        }
    }
}
