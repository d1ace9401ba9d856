/*
 * Checks the control tree on a fresh TestScene per case: values that combine from a panel to its
 * child, which children mouse input, updates and drawing reach, how property animations add up and
 * finish, window trim cut from a 12x12 graphic, and button clicks. Most cases set properties,
 * assert the computed values, then render through TestGame.Render and sample the result as
 * pixels[x, y] over the scene's background.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class ControlTests
    {
        [Fact]
        public void PropertiesCombineUpTheChainAndImageBoxDrawsWithThem()
        {
            TestScene scene = TestGame.NewScene();
            GameController gc = scene.Game;
            Panel panel = new Panel(new Rectangle(40, 30, 100, 80), scene);
            panel.IsVisible = true;
            panel.RelativeTint = new Color(255, 128, 255);
            panel.RelativeAlpha = 0.5f;
            panel.RelativeScale = 2;
            panel.RelativeRotation = MathHelper.Pi;
            panel.RelativeOffset = new Point(1, 2);
            ImageBox box = new ImageBox(new Rectangle(10, 20, 40, 10), panel);
            box.IsVisible = true;
            box.Image = TestGame.Solid(40, 10, Color.White);
            box.Source = new Rectangle(0, 0, 40, 10);
            box.RelativeTint = new Color(128, 255, 255);
            box.RelativeScale = 0.25f;
            box.RelativeRotation = MathHelper.Pi * 1.5f;
            box.RelativeOffset = new Point(3, 4);

            // Positions add, so parent (40, 30) plus child (10, 20) gives (50, 50) with the
            // child's own size; tints multiply per channel, 255 * 128 / 255 = 128; alpha and scale
            // multiply, 2 * 0.25 = 0.5; rotations add, Pi + 1.5 Pi wrapping to Pi / 2; offsets
            // add, (1, 2) + (3, 4).
            Assert.Equal(new Rectangle(50, 50, 40, 10), box.ActualPosition);
            Assert.Equal(new Color(128, 128, 255), box.Tint);
            Assert.Equal(0.5f, box.Alpha);
            Assert.Equal(0.5f, box.Scale);
            Assert.Equal(MathHelper.PiOver2, box.Rotation, 0.0001f);
            Assert.Equal(new Point(4, 6), box.Offset);

            // Half size, a quarter turn about its centre (70, 54), tinted and half transparent.
            Color[,] pixels = TestGame.Render(gc);
            // Halved to 20x5 and turned, the box is 5 wide, about 68 to 72 across, so x = 62 at
            // the centre's height stays background.
            Assert.Equal(Color.Black, pixels[62, 54]);
            Color drawn = pixels[70, 47];
            // White times the tint (128, 128, 255) at half alpha gives red 128 * 0.5 = 64 and blue
            // 255 * 0.5, about 128, with a small range for rounding.
            Assert.InRange(drawn.R, 62, 66);
            Assert.InRange(drawn.B, 126, 130);

            // An image smaller than its box turns about its own centre, filling the box.
            ImageBox bar = new ImageBox(new Rectangle(200, 100, 40, 40), scene);
            bar.IsVisible = true;
            bar.Image = TestGame.Solid(8, 2, Color.White);
            bar.Source = new Rectangle(0, 0, 8, 2);
            bar.RelativeRotation = MathHelper.PiOver2;
            pixels = TestGame.Render(gc);
            // A 40x40 square turned a quarter covers the same square, so pixels two or three in
            // from opposite corners are white.
            Assert.Equal(Color.White, pixels[202, 102]);
            Assert.Equal(Color.White, pixels[237, 137]);
        }

        [Fact]
        public void MouseUpdateAndDrawReachOnlyVisibleOrActiveChildren()
        {
            TestScene scene = TestGame.NewScene();
            GameController gc = scene.Game;
            Panel panel = new Panel(new Rectangle(40, 30, 100, 80), scene);
            panel.IsVisible = true;
            panel.IsActive = true;
            Button shown = new Button(new Rectangle(10, 10, 20, 20), panel);
            shown.IsVisible = true;
            shown.IsActive = true;
            shown.ButtonImage = TestGame.Solid(1, 1, Color.Red);
            shown.ButtonSourceLocation = new Rectangle(0, 0, 1, 1);
            shown.AddAnimation(new ControlPropertyAnimation(ControlPropertyAnimation.Targets.YLOC, 40, 100));
            Button hidden = new Button(new Rectangle(10, 10, 20, 20), panel);
            hidden.ButtonImage = TestGame.Solid(1, 1, Color.Blue);
            hidden.ButtonSourceLocation = new Rectangle(0, 0, 1, 1);
            hidden.AddAnimation(new ControlPropertyAnimation(ControlPropertyAnimation.Targets.YLOC, 40, 100));
            Point at = Point.Zero;
            shown.MouseClick += (c, e) => at = new Point(e.X, e.Y);
            hidden.MouseClick += (c, e) => Assert.Fail("hidden button clicked");

            ValueStrip strip = new ValueStrip(new Rectangle(40, 10, 40, 20), panel);
            strip.IsVisible = true;
            strip.SetupValues(new List<string> { "a", "b" }, null, null);

            scene.MouseMoved(55, 45);
            scene.MouseButtonDown(55, 45, true, false);
            scene.MouseButtonUp(55, 45, true, false);
            // The click reports coordinates relative to the panel: (55, 45) minus the panel's (40,
            // 30).
            Assert.Equal(new Point(15, 15), at);
            scene.MouseButtonDown(110, 45, true, false);
            // The strip sits at 80 to 120 on screen, so a press at 110, in its right part, sets
            // value 1.
            Assert.Equal(1, strip.GetValue());

            TestGame.Frames(gc, 1, 50);
            // One 50 ms frame is half of the 100 ms animation, so the shown button has moved 20 of
            // its 40 down, from 40 to 60; the inactive one stays where it was.
            Assert.Equal(60, shown.Top);
            Assert.Equal(40, hidden.Top);
            Color[,] pixels = TestGame.Render(gc);
            // Red where the shown button now is; its old place is black because the hidden button
            // isn't drawn.
            Assert.Equal(Color.Red, pixels[55, 65]);
            Assert.Equal(Color.Black, pixels[55, 45]);
        }

        [Fact]
        public void AnimationsSumBakeInAndAreKilled()
        {
            TestScene scene = TestGame.NewScene();
            GameController gc = scene.Game;
            ImageBox box = new ImageBox(new Rectangle(10, 10, 10, 10), scene);
            box.IsActive = true;
            ControlPropertyAnimation move = new ControlPropertyAnimation(ControlPropertyAnimation.Targets.XLOC, 100, 800);
            move.StartDelay = 200;
            move.BurnOnCompletion = true;
            ControlPropertyAnimation pulse = new ControlPropertyAnimation(ControlPropertyAnimation.Targets.XLOC, 20, 400);
            pulse.EasingFunction = ControlPropertyAnimation.EasingTypes.ALTERNATE;
            pulse.Repeats = true;
            box.AddAnimation(move);
            box.AddAnimation(pulse);

            TestGame.Frames(gc, 2, 100);
            // After 200 ms the move is still waiting out its delay, and the alternating pulse is
            // at its midpoint, its full 20, giving 10 + 20.
            Assert.Equal(30, box.Left);
            TestGame.Frames(gc, 2, 100);
            // At 400 ms the move has run 200 of its 800 ms, adding 25, and the pulse is back to 0:
            // 10 + 25.
            Assert.Equal(35, box.Left);
            TestGame.Frames(gc, 6, 100);
            // At 1000 ms the move has finished and been burnt into the position, 10 + 100, while
            // the pulse, 1000 mod 400 = 200 ms into a cycle, adds 20 more.
            Assert.Equal(110, box.RelativePosition.X);
            Assert.Equal(130, box.Left);

            ControlPropertyAnimation fade = new ControlPropertyAnimation(ControlPropertyAnimation.Targets.ALPHA, -0.5f, 10000);
            fade.BurnOnCompletion = true;
            box.AddAnimation(fade);
            box.KillAnimations(150);
            TestGame.Frames(gc, 1, 100);
            // 120 = 110 + 10, the pulse's value 300 ms into its cycle.
            Assert.Equal(120, box.Left);
            TestGame.Frames(gc, 1, 100);
            // Once the 150 ms kill period has passed no animation is left; the pulse adds nothing,
            // and the fade, set to burn on completion, leaves its full -0.5 in RelativeAlpha
            // though only 200 of its 10000 ms ran.
            Assert.False(box.HasAnimations);
            Assert.Equal(110, box.Left);
            Assert.Equal(0.5f, box.RelativeAlpha);

            // Every millisecond of a long frame counts, and a single run stops at its full change.
            ControlPropertyAnimation slide = new ControlPropertyAnimation(ControlPropertyAnimation.Targets.XLOC, 100, 2000);
            slide.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(15005000)));
            // 15005000 ticks is 1500.5 ms, and 100 * 1500.5 / 2000 = 75.025; the next second would
            // pass 2000 ms, so the value is held at 100.
            Assert.Equal(75.025f, slide.CurrentValue, 0.001f);
            slide.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)));
            Assert.Equal(100f, slide.CurrentValue);
        }

        /// <summary>
        /// A 12x12 window graphic with 4-pixel corners: red corners, green edges, a blue centre
        /// and a white outer line on its right and bottom.
        /// </summary>
        private static Texture2D WindowGraphic()
        {
            Color[] data = new Color[144];
            for (int i = 0; i < 144; i++)
            {
                int x = i % 12, y = i / 12;
                bool midX = x >= 4 && x < 8, midY = y >= 4 && y < 8;
                // Column and row 11 are white; otherwise a pixel in the middle band on both axes
                // is blue, on one axis lime, on neither red. For i = 17, x = 5 and y = 1 fall in
                // the middle band across only, so that pixel is lime.
                data[i] = x == 11 || y == 11 ? Color.White : (midX && midY ? Color.Blue : (midX || midY ? Color.Lime : Color.Red));
            }
            Texture2D t = new Texture2D(TestGame.Instance.GraphicsDevice, 12, 12);
            t.SetData(data);
            return t;
        }

        [Fact]
        public void WindowTrimIsBuiltFromTheGraphicWithShadows()
        {
            GameController gc = TestGame.NewController();
            TestScene scene = new TestScene(gc, Color.White);
            gc.StartScene(scene);
            Panel plain = new Panel(new Rectangle(20, 20, 40, 30), scene);
            plain.IsVisible = true;
            plain.SetTrimming(WindowGraphic(), 4, 4);
            Panel shadowed = new Panel(new Rectangle(20, 70, 40, 30), scene);
            shadowed.IsVisible = true;
            shadowed.SetTrimming(WindowGraphic(), 4, 4, 3, 3);

            Assert.Equal(new Rectangle(20, 20, 40, 30), plain.RelativePosition);
            // The shadow sizes come off the surface's size: 40 - 3 by 30 - 3.
            Assert.Equal(new Rectangle(20, 70, 37, 27), shadowed.RelativePosition);
            Color[,] pixels = TestGame.Render(gc);
            Assert.Equal(Color.Red, pixels[20, 20]);
            Assert.Equal(Color.Lime, pixels[40, 21]);
            Assert.Equal(Color.Blue, pixels[40, 35]);
            // On the 40-wide plain panel the right corner columns span 56 to 59, and the last of
            // them takes the graphic's white outer line; bottom row 49 is white in the same way.
            Assert.Equal(Color.Lime, pixels[56, 35]);
            Assert.Equal(Color.White, pixels[59, 35]);
            Assert.Equal(Color.White, pixels[40, 49]);
            // The shadows, outside the shrunk surface: clear at the top of the right one, grey
            // below it and along the bottom.
            Assert.Equal(Color.White, pixels[58, 71]);
            // A grey near 153 on the white background, with a small range for rounding.
            Assert.InRange(pixels[58, 85].R, 150, 156);
            Assert.InRange(pixels[40, 98].R, 150, 156);
            Assert.Equal(Color.Blue, pixels[35, 85]);
        }

        [Fact]
        public void ButtonClicksOnPressAndReleaseAndDrawsItsState()
        {
            TestScene scene = TestGame.NewScene();
            GameController gc = scene.Game;
            Button button = new Button(new Rectangle(20, 20, 60, 20), scene);
            button.IsVisible = true;
            button.ButtonImage = TestGame.Solid(1, 1, Color.Red);
            button.ButtonSourceLocation = new Rectangle(0, 0, 1, 1);
            button.ButtonPressedImage = TestGame.Solid(1, 1, Color.Blue);
            button.ButtonPressedSourceLocation = new Rectangle(0, 0, 1, 1);
            button.Font = TestGame.BlockFont;
            button.Text = "ab";
            int clicks = 0;
            button.MouseClick += (c, e) => clicks++;

            scene.MouseButtonDown(30, 30, true, false);
            Color[,] pixels = TestGame.Render(gc);
            Assert.Equal(Color.Blue, pixels[22, 22]);
            // "ab" is 16x10, centred at (42, 25).
            Assert.Equal(Color.White, pixels[42, 25]);
            // The text is placed at the button centre (50, 30) minus half its size, which is (42,
            // 25), so column 41 still shows the pressed image.
            Assert.Equal(Color.Blue, pixels[41, 25]);
            scene.MouseButtonUp(30, 30, true, false);
            Assert.Equal(1, clicks);
            // The release fires one click, and the button draws its normal red image again.
            Assert.Equal(Color.Red, TestGame.Render(gc)[22, 22]);

            // Moving off cancels; a right press never arms it.
            scene.MouseButtonDown(30, 30, true, false);
            scene.MouseMoved(150, 30);
            scene.MouseButtonUp(30, 30, true, false);
            scene.MouseButtonDown(30, 30, false, true);
            scene.MouseButtonUp(30, 30, true, false);
            Assert.Equal(1, clicks);
        }
    }
}
