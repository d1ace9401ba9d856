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
            GameController gc = TestGame.NewController();
            TestScene scene = new TestScene(gc);
            gc.StartScene(scene);
            TextEntryWithPromptAndDisplay entry = new TextEntryWithPromptAndDisplay(new Rectangle(0, 0, 400, 300), scene);
            entry.LoadContent();
            entry.MaxCharacters = 3;

            entry.SelectCharacter();
            entry.MoveRight();
            entry.SelectCharacter();
            entry.MoveDown();
            entry.MoveDown();
            entry.SelectCharacter();
            entry.SelectCharacter();
            Assert.Equal("ABb", entry.Text);

            entry.EraseCharacter();
            Assert.Equal("AB", entry.Text);
        }
    }
}
