/*
 * Drives the keyboard through TestGame.HoldKeys and checks what KeyboardTextInput and GameInput
 * make of it: typed text, one report per fresh button press, the player picked by Start, and
 * triggers, stick buttons and stick directions read from held keys. Keyboard state is static and
 * shared by every test, so each test releases all keys in a finally block; a key left held would
 * show up as a press in the next test.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class InputTests
    {
        [Fact]
        public void KeyboardTextInputTypesReleasedKeysWithShiftAndBackspace()
        {
            KeyboardTextInput input = new KeyboardTextInput();
            input.StartGetInput();
            try
            {
                // Each array is one frame's held keys. The expected text follows if a key types
                // when it is released: H goes up with no Shift for 'h', D1 and H go up under Shift
                // for '!' and 'H', D2 adds '2', and the last Back removes it; the first Back, on
                // empty text, changes nothing.
                foreach (Keys[] held in new[]
                {
                    new[] { Keys.Back }, new Keys[0], new[] { Keys.H }, new[] { Keys.H, Keys.Left }, new Keys[0],
                    new[] { Keys.LeftShift }, new[] { Keys.LeftShift, Keys.D1 }, new[] { Keys.LeftShift, Keys.H }, new[] { Keys.LeftShift },
                    new[] { Keys.D2 }, new[] { Keys.Back }, new Keys[0],
                })
                {
                    TestGame.HoldKeys(held);
                    input.CheckKeys();
                }
            }
            finally
            {
                TestGame.HoldKeys();
            }
            Assert.Equal("h!H", input.GetText());
        }

        [Fact]
        public void EachButtonReportsAFreshPressOnce()
        {
            GameInput input = new GameInput();
            // checks[i] pairs with keys[i]: S, A, Q and E stand for Down, Left, LS and RS, Space
            // for A and Enter for Start.
            Func<bool>[] checks = { input.UpPressed, input.DownPressed, input.LeftPressed, input.RightPressed, input.APressed, input.BPressed, input.XPressed, input.YPressed, input.StartPressed, input.LSPressed, input.RSPressed };
            Keys[] keys = { Keys.Up, Keys.S, Keys.A, Keys.Right, Keys.Space, Keys.B, Keys.X, Keys.Y, Keys.Enter, Keys.Q, Keys.E };
            try
            {
                for (int i = 0; i < checks.Length; i++)
                {
                    TestGame.HoldKeys(keys[i]);
                    // A key counts once; on a second call while still held it is false, and after
                    // release it stays false.
                    Assert.True(checks[i](), keys[i].ToString());
                    Assert.False(checks[i](), keys[i].ToString());
                    TestGame.HoldKeys();
                    Assert.False(checks[i](), keys[i].ToString());
                }
            }
            finally
            {
                TestGame.HoldKeys();
            }
        }

        [Fact]
        public void HeldKeysPickThePlayerAndGiveTriggersShouldersAndSticks()
        {
            GameInput input = new GameInput();
            try
            {
                Assert.False(input.GetCurrentPlayer());
                TestGame.HoldKeys(Keys.Enter);
                Assert.True(input.GetCurrentPlayer());
                Assert.Equal(PlayerIndex.One, input.CurrentPlayer);
                // The Enter that picked player one is not reported again by StartPressed.
                Assert.False(input.StartPressed());

                TestGame.HoldKeys(Keys.Space, Keys.X, Keys.Q, Keys.W, Keys.D);
                Assert.True(input.RTPressed());
                // Unlike the buttons above, RTPressed stays true on a second call while held; W
                // and D give the left stick (1, -1).
                Assert.True(input.RTPressed());
                Assert.True(input.LTPressed());
                Assert.True(input.LSDown());
                Assert.False(input.RSDown());
                Assert.Equal(new Vector2(1, -1), input.GetLeftStickDirection());
                Assert.Equal(Vector2.Zero, input.GetRightStickDirection());
                Assert.Equal(Vector2.Zero, input.GetDpadDirection());
                TestGame.HoldKeys(Keys.E);
                Assert.False(input.RTPressed());
                Assert.True(input.RSDown());
                Assert.Equal(Vector2.Zero, input.GetLeftStickDirection());
            }
            finally
            {
                TestGame.HoldKeys();
            }
        }
    }
}
