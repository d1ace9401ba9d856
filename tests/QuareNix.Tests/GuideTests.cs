/*
 * Checks how the GameController uses the Guide and Gamer: trial mode, the purchase screen and the
 * on-screen keyboard. These share static state and the console streams, so each case sets what it
 * needs and puts it back in a finally block for the cases that follow.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class GuideTests
    {
        [Fact]
        public void TrialModeIsReadAtStartAndOnARecheck()
        {
            GameController gc = TestGame.NewController();
            TestGame.Frames(gc, 1, 16);
            Assert.True(gc.IsTrialMode);
            Assert.True(gc.MaybeBoughtGame);

            gc.MaybeBoughtGame = false;
            // What the Guide would answer after a purchase.
            Guide.IsTrialMode = false;
            try
            {
                TestGame.Frames(gc, 1, 16);
                // With MaybeBoughtGame cleared, the frame does not reread the Guide, so the
                // controller still reports trial; RecheckTrialMode makes the next frame read the
                // new answer.
                Assert.True(gc.IsTrialMode);
                Assert.False(gc.MaybeBoughtGame);
                gc.RecheckTrialMode();
                TestGame.Frames(gc, 1, 16);
                Assert.False(gc.IsTrialMode);
                Assert.True(gc.MaybeBoughtGame);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void PurchaseScreenDependsOnTheSignedInGamer()
        {
            GameController gc = TestGame.NewController();
            TestGame.Frames(gc, 1, 16);
            StringWriter shown = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(shown);
            try
            {
                gc.ShowPurchaseScreen();
                // With nobody signed in, the screen asks for sign-in and the user name falls back
                // to Unknown.
                Assert.False(gc.IsLoggedIn);
                Assert.Equal("Unknown", gc.GetCurrentUsername());

                Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer("Quare", false);
                // Signed in without AllowPurchaseContent, the gamer gets a message box instead of
                // the marketplace.
                gc.ShowPurchaseScreen();
                Assert.True(gc.IsLoggedIn);
                Assert.Equal("Quare", gc.GetCurrentUsername());

                Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer("Quare", true);
                gc.MaybeBoughtGame = false;
                gc.ShowPurchaseScreen();
                // The marketplace makes the next update check trial mode again.
                TestGame.Frames(gc, 1, 16);
                Assert.True(gc.MaybeBoughtGame);
            }
            finally
            {
                Console.SetOut(stdout);
                Gamer.SignedInGamers[PlayerIndex.One] = null;
            }
            // Each Guide screen writes one line, and the split drops empty pieces, so exactly
            // three lines mean one per call, in call order.
            string[] lines = shown.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, lines.Length);
            Assert.Contains("sign-in", lines[0]);
            Assert.Contains("Can't Purchase", lines[1]);
            Assert.Contains("marketplace", lines[2]);
        }

        [Fact]
        public void GuideKeyboardHoldsTheGameUntilTextOrBArrives()
        {
            TestScene scene = TestGame.NewScene();
            GameController gc = scene.Game;
            StopwatchTimer sw = new StopwatchTimer();
            sw.SecondsUntilStart = 0.2f;
            sw.SecondsUntilExpire = 1;
            sw.Start();

            using (AnonymousPipeServerStream typed = new AnonymousPipeServerStream(PipeDirection.Out))
            using (AnonymousPipeClientStream keyboard = new AnonymousPipeClientStream(PipeDirection.In, typed.ClientSafePipeHandle))
            {
                TextReader stdin = Console.In;
                Console.SetIn(new StreamReader(keyboard));
                StreamWriter w = new StreamWriter(typed) { AutoFlush = true };
                try
                {
                    gc.GetGuideKeyboardInput("Name", "Type a name", "");
                    // 500 ms pass with the keyboard open, yet neither the stopwatch's 200 ms start
                    // delay nor the scene advances.
                    TestGame.Frames(gc, 5, 100);
                    Assert.False(sw.Started);
                    Assert.Equal(0, scene.Updates);

                    TestGame.HoldKeys(Keys.B);
                    TestGame.Frames(gc, 1, 100);
                    TestGame.HoldKeys();
                    // Holding B for one frame cancels with empty text and lets the scene update
                    // once.
                    Assert.Equal("", scene.KeyboardInput);
                    Assert.Equal(1, scene.Updates);

                    // The cancelled request still reads its line before the Guide takes another.
                    w.WriteLine("ignored");
                    // Waits up to 5 s for the background read to finish before a new request is
                    // made.
                    SpinWait.SpinUntil(() => !Guide.IsVisible, 5000);
                    gc.GetGuideKeyboardInput("Name", "Type a name", "");
                    w.WriteLine("Quare");
                    SpinWait.SpinUntil(() => !Guide.IsVisible, 5000);
                    // Three frames deliver the typed line and run past the 200 ms start delay.
                    TestGame.Frames(gc, 3, 100);
                }
                finally
                {
                    TestGame.HoldKeys();
                    Console.SetIn(stdin);
                }
            }
            Assert.Equal("Quare", scene.KeyboardInput);
            Assert.True(sw.Started);
            // TimerManager is a single shared instance, so the stopwatch is taken off its list
            // before later cases run.
            TimerManager.Instance.Remove(sw);
        }
    }
}
